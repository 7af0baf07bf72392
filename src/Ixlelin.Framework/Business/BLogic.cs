using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// Business logic: the session, its user and the database it works in
	/// </summary>
	public class BLogic
	{
		private string _ZZLiveBlock = "";
		private string _ZZLOGON_ID = "";
		private StreamContext _Trans;

		public string ZZLiveBlock {
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

		public string ZZLOGON_ID {
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}
	}
}
