/*
 * Loads a user's ZZDATAAUTH row for one table and turns it into equality and ceiling terms on an
 * entity Condition's ZSECURITY columns. DataAccessRight must run first.
 */
using Dot.StreamObject;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// ZZDATAAUTH: the rows of a table a user may see, update and delete, by security code and right
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		private string _TABLE_NAME = "";
		private VContexts _ACCESS_AUTH = new VContexts();

		public string TABLE_NAME {
			get { return _TABLE_NAME; }
			set { _TABLE_NAME = value; }
		}

		public VContexts ACCESS_AUTH {
			get { return _ACCESS_AUTH; }
		}

		public void DataAccessRight()
		{
			_ACCESS_AUTH = new VContexts();
			foreach (VContexts row in Trans.Query("SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, _TABLE_NAME)) {
				// With several matching rows, the last one read wins. With none, ACCESS_AUTH stays
				// empty.
				_ACCESS_AUTH = row;
			}
		}

		public void AccessCondition(Condition condition)
		{
			for (int i = 1; i <= 6; i++) {
				// An empty or missing code adds no term, so with no loaded row no term is added.
				if (_ACCESS_AUTH["SECURITY_CODE" + i] != "") {
					condition.Equals("ZSECURITY_CODE" + i, _ACCESS_AUTH["SECURITY_CODE" + i]);
				}
			}
		}

		public void UpdateCondition(Condition condition)
		{
			AccessCondition(condition);
			// No limit is added without a loaded row. A non-numeric SECURITY_RIGHT reads as 0,
			// giving ZSECURITY_RIGHT < 1.
			if (_ACCESS_AUTH.Count > 0) {
				condition.LessThan("ZSECURITY_RIGHT", _ACCESS_AUTH.getInteger("SECURITY_RIGHT") + 1);
			}
		}

		public void DeleteCondition(Condition condition)
		{
			UpdateCondition(condition);
		}
	}
}
