namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// ZZDOCSAUTH: the rights of a user on a screen (ACCESS, ADDNEW, UPDATE, DELETE, ...)
	/// </summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logon, string right)
		{
			return Trans.Query("SELECT 1 FROM ZZDOCSAUTH WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND ACCESS_RIGHT = @p2", uid, logon, right).Count > 0;
		}
	}
}
