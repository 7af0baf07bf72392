/*
 * Looks up the logon ID and language of a live block in ZZLIVE through one shared instance whose
 * DbName picks the database. The indexer returns the first matching row, or an empty VContexts
 * when none matches.
 */
using Dot.StreamObject;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.UCM
{
	/// <summary>
	/// ZZLIVE: the logged-on session of a live block (LOGON_ID, LOGON_LANG)
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		private string _DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public VContexts this[string ZZLiveBlock] {
			get {
				foreach (VContexts row in new StreamContext(_DbName).Query("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", ZZLiveBlock)) {
					return row;
				}
				return new VContexts();
			}
		}
	}
}
