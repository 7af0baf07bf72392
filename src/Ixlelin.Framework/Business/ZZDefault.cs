using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// ZZDEFAULT: the default of a screen's column, given when the current value is empty
	/// </summary>
	public class ZZDefault : BLogic
	{
		private string _UID_CODE = "";

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public string getDefault(string column, string current)
		{
			if (!string.IsNullOrEmpty(current)) {
				return current;
			}
			foreach (VContexts row in Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", _UID_CODE, column)) {
				return row["DEFAULT_VALUE"];
			}
			return current;
		}

		public int getDefault(string column, int current)
		{
			int value;
			return current == 0 && int.TryParse(getDefault(column, ""), out value) ? value : current;
		}
	}
}
