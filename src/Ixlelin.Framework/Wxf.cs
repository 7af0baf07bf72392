/*
 * Buffers query rows as string maps. XDeclareStart clears the columns and rows, and XDeclare adds
 * each column. For each row, AddNew starts a fresh row, the indexer and PK_DATA fill it, and
 * Update appends it.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework
{
	/// <summary>
	/// Rows of a query: its declared columns, the values of each row and the row's PK_DATA
	/// </summary>
	public class Wxf
	{
		private List<AttributeMapping> _Columns = new List<AttributeMapping>();
		private List<VContexts> _Rows = new List<VContexts>();
		private VContexts _Row = new VContexts();

		public List<AttributeMapping> Columns {
			get { return _Columns; }
		}

		public List<VContexts> Rows {
			get { return _Rows; }
		}

		public void XDeclareStart()
		{
			_Columns.Clear();
			_Rows.Clear();
		}

		public void XDeclare(AttributeMapping mapping)
		{
			_Columns.Add(mapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new VContexts();
		}

		public object this[string name] {
			get { return _Row[name]; }
			// Values are stored as strings through Convert.ToString, so a null value becomes "".
			set { _Row[name] = System.Convert.ToString(value); }
		}

		public string PK_DATA {
			get { return _Row["PK_DATA"]; }
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			_Rows.Add(_Row);
		}
	}
}
