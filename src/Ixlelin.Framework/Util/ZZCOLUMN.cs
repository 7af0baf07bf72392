/*
 * Reads from the ZUDATCDM dictionary whether a table column is a primary key.
 */
using Dot.StreamObject.Atom;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// A column of the data dictionary ZUDATCDM
	/// </summary>
	public class ZZCOLUMN : BLogic
	{
		private bool _PK_COLUMN_BIT = false;

		public bool PK_COLUMN_BIT {
			get { return _PK_COLUMN_BIT; }
			set { _PK_COLUMN_BIT = value; }
		}

		public void getDefault(string table, string column)
		{
			// Reset first, so a column with no dictionary row counts as not a key; with several
			// rows, the last one wins.
			_PK_COLUMN_BIT = false;
			foreach (VContexts row in Trans.Query("SELECT PK_COLUMN_BIT FROM ZUDATCDM WHERE TABLE_NAME = @p0 AND COLUMN_NAME = @p1", table, column)) {
				_PK_COLUMN_BIT = row.getBoolean("PK_COLUMN_BIT");
			}
		}
	}
}
