/*
 * Builds and renders one page of a stored query's results as an HTML grid. OnInit reads the posted
 * page number. Process then runs the USQL_CODE statement with any extra where clauses, declares
 * the query's columns in a Wxf buffer and marks which are key columns. It copies only the current
 * page's rows into the buffer, each with a PK_DATA key. Render writes the captions, the rows, the
 * page links and a hidden page field, so it needs Process to have filled the buffer and set the
 * page count first.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Atom;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The grid of a stored query: PageSize rows a page, filtered by the lookup; a row picks its record
	/// </summary>
	public class WebCellsPanel : AComponent
	{
		private string _ZZMUKI_EDITION = "";
		private string _UID_CODE = "";
		private string _USQL_CODE = "";
		private bool _IsRender = true;
		private string _DbName = "";
		private int _PageSize = 15;
		private bool _WxfLook_Up = false;
		private VContexts _VIEW_STATUS = new VContexts();
		private StreamContext _Trans;
		private string _VIEW_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private string _ZZEventArgs = "";
		private string _Pointer_Value = "";
		/// <summary>
		/// Extra where clauses, kept as column, operator and value triples and handed to the query
		/// in Process after the statement is built.
		/// </summary>
		private List<string[]> _XWhereClauses = new List<string[]>();
		private Wxf _Wxf = new Wxf();
		/// <summary>
		/// The page count is set by Process and read by Render; it stays 1 until Process runs.
		/// </summary>
		private int _Pages = 1;

		public string ZZMUKI_EDITION {
			get { return _ZZMUKI_EDITION; }
			set { _ZZMUKI_EDITION = value; }
		}

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public string USQL_CODE {
			get { return _USQL_CODE; }
			set { _USQL_CODE = value; }
		}

		public bool IsRender {
			get { return _IsRender; }
			set { _IsRender = value; }
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public int PageSize {
			get { return _PageSize; }
			set { _PageSize = value; }
		}

		public bool WxfLook_Up {
			get { return _WxfLook_Up; }
			set { _WxfLook_Up = value; }
		}

		// PAGE: the page shown
		public VContexts VIEW_STATUS {
			get { return _VIEW_STATUS; }
			set { _VIEW_STATUS = value; }
		}

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public string VIEW_STATUS_CODE {
			get { return _VIEW_STATUS_CODE; }
			set { _VIEW_STATUS_CODE = value; }
		}

		public string VIEW_STAGEU_CODE {
			get { return _VIEW_STAGEU_CODE; }
			set { _VIEW_STAGEU_CODE = value; }
		}

		public string ZZEventArgs {
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		// The PK_DATA of the record shown
		public string Pointer_Value {
			get { return _Pointer_Value; }
			set { _Pointer_Value = value; }
		}

		public void OnInit(HttpContext objHttpContext)
		{
			// Stores the page posted under Name + "_PAGE", or "" when absent, for Process to read.
			_VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"] ?? "";
		}

		public void AddXWhereClause(string column, string op, string value)
		{
			_XWhereClauses.Add(new string[] { column, op, value });
		}

		public void Process()
		{
			ZZSQLStatement statement = new ZZSQLStatement();
			statement.Trans = _Trans;
			statement.UID_CODE = _UID_CODE;
			statement.Process(_USQL_CODE);
			ZZQLite query = statement.oZZQLite;
			foreach (string[] clause in _XWhereClauses) {
				query.AddXWhereClause(clause[0], clause[1], clause[2]);
			}
			query.Make();

			ZZCOLUMN column = new ZZCOLUMN();
			column.Trans = _Trans;
			// keys[i] is true when column i is a primary key in the data dictionary, as read
			// through ZZCOLUMN.getDefault.
			List<bool> keys = new List<bool>();
			_Wxf.XDeclareStart();
			foreach (AttributeMapping mapping in query.AttributeMappings) {
				_Wxf.XDeclare(mapping);
				column.getDefault(mapping.TableName, mapping.ColumnName);
				keys.Add(column.PK_COLUMN_BIT);
			}
			_Wxf.XDeclareFinal();

			QueryRows data = new QueryRows(_Trans);
			data.CommandText = query.SQLStatement;
			data.Open();
			// A LOOKUP event restarts at page 1; otherwise the posted page is used, with anything
			// below 1 raised to 1.
			int page = _ZZEventArgs == "LOOKUP" ? 1 : Math.Max(1, _VIEW_STATUS.getInteger("PAGE"));
			int row = 0;
			for (; !data.EOF; data.MoveNext(), row++) {
				// Rows outside the page are skipped but still counted, so row ends as the total
				// row count. With PageSize 15 and page 2, rows 15 to 29 are kept.
				if (row < (page - 1) * _PageSize || row >= page * _PageSize) {
					continue;
				}
				_Wxf.AddNew();
				List<string> pkData = new List<string>();
				for (int i = 0; i < keys.Count; i++) {
					// Columns are filled by position, so data[i] must follow the order of
					// query.AttributeMappings declared above.
					_Wxf[_Wxf.Columns[i].Name] = data[i];
					if (keys[i]) {
						// Each key column adds the Base64 of "COLUMN=value", and the parts are
						// joined by "|". Spliter reads this form back with DecodeBase64.
						pkData.Add(ZZGeneral.Base64Encoder(_Wxf.Columns[i].ColumnName + "=" + data[i]));
					}
				}
				_Wxf.PK_DATA = string.Join("|", pkData);
				_Wxf.Update();
			}
			data.Close();
			// Ceiling of rows / PageSize, at least 1: 31 rows at 15 a page give (31 + 14) / 15 = 3
			// pages, and 0 rows give 1.
			_Pages = Math.Max(1, (row + _PageSize - 1) / _PageSize);
			// The stored page is clamped to the last page, e.g. page 5 with 3 pages becomes 3;
			// Render compares it with each page number.
			_VIEW_STATUS["PAGE"] = Math.Min(page, _Pages).ToString();
		}

		public void Render(HtmlTextWriter writer, ZZCaptions captions)
		{
			writer.Write("<table class=\"grid\"><tr>");
			foreach (AttributeMapping mapping in _Wxf.Columns) {
				writer.Write("<th>" + HttpUtility.HtmlEncode(captions.Caption(_UID_CODE, "lbl_" + mapping.Name)) + "</th>");
			}
			writer.Write("</tr>");
			foreach (VContexts row in _Wxf.Rows) {
				// The row whose PK_DATA equals Pointer_Value gets class sel. In lookup mode, a
				// click posts PICKUP with that row's PK_DATA.
				writer.Write("<tr" + (row["PK_DATA"] == _Pointer_Value ? " class=\"sel\"" : "")
					+ (_WxfLook_Up ? Attr("onclick", "ZZSubmit('PICKUP','VIEW','" + row["PK_DATA"] + "')") : "") + ">");
				foreach (AttributeMapping mapping in _Wxf.Columns) {
					writer.Write("<td>" + HttpUtility.HtmlEncode(row[mapping.Name]) + "</td>");
				}
				writer.Write("</tr>");
			}
			writer.Write("</table><div class=\"pages\">");
			// Page links appear only when there is more than one page. The current page is bold;
			// the others call ZZPage, which sets the hidden field and resubmits the form.
			for (int page = 1; _Pages > 1 && page <= _Pages; page++) {
				writer.Write(page.ToString() == _VIEW_STATUS["PAGE"] ? "<b>" + page + "</b> "
					: "<a" + Attr("href", "javascript:ZZPage('" + Name + "_PAGE'," + page + ")") + ">" + page + "</a> ");
			}
			// The hidden field carries the page back on the next post, where OnInit reads it.
			writer.Write("<input type=\"hidden\"" + Attr("name", Name + "_PAGE") + Attr("value", _VIEW_STATUS["PAGE"]) + "></div>");
		}
	}
}
