/*
 * Loads per-screen lists from ZZCDF and ZZDEPEND through Trans, selecting rows by UID_CODE. Both
 * Trans and UID_CODE must be set before Process is called.
 */
using System.Collections.Generic;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// ZZCDF: the fields a screen's user defined
	/// </summary>
	public class ZZCDF : BLogic
	{
		private string _UID_CODE = "";
		private List<VContexts> _ZZCDFS = new List<VContexts>();

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public List<VContexts> ZZCDFS {
			get { return _ZZCDFS; }
		}

		public void Process()
		{
			// Replaces the list on each call. Rows come back ordered by ORDINAL with every value
			// as a string, and NULL as "".
			_ZZCDFS = Trans.Query("SELECT CDF_CODE, CDF_TP_CODE, CDF_NAME01, LABEL_ID, CDF_LENGTH, DECIMAL_POINT, STATUS_CODE, COLUMN_NULLABLE, ORDINAL FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", _UID_CODE);
		}
	}

	/// <summary>
	/// ZZDEPEND: a change of FIELD_NAME refreshes the form
	/// </summary>
	public class XDepend : BLogic
	{
		private string _UID_CODE = "";
		private List<VContexts> _Depends = new List<VContexts>();

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public List<VContexts> Depends {
			get { return _Depends; }
		}

		public void Process()
		{
			// Each row holds FIELD_NAME and DEPEND_NAME. A UID_CODE with no rows gives an empty
			// list.
			_Depends = Trans.Query("SELECT FIELD_NAME, DEPEND_NAME FROM ZZDEPEND WHERE UID_CODE = @p0", _UID_CODE);
		}
	}
}
