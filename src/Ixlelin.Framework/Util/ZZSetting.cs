using Dot.StreamObject.Atom;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// ZZSETTING: the user's row, else the global row (LOGON_ID ''), else the default
	/// </summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string name, string defaultValue)
		{
			VContexts value = new VContexts();
			value["SETTING_VALUE"] = defaultValue;
			foreach (VContexts row in Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC", name, ZZLOGON_ID)) {
				value = row;
				break;
			}
			return value.getBoolean("SETTING_VALUE");
		}
	}
}
