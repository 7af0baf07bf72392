/*
 * Builds a parameterized SELECT from a stored column list. ZZSQLStatement.Process reads ZZUSQL
 * rows into a fresh ZZQLite, callers then add filters with AddXWhereClause, and Make writes the
 * statement and registers its values with Trans.Prepare so the text alone can be run. Filters can
 * name declared columns only.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// ZZUSQL: the columns of a stored query
	/// </summary>
	public class ZZSQLStatement : BLogic
	{
		private string _UID_CODE = "";
		private int _Restrict = 0;
		private ZZQLite _oZZQLite = new ZZQLite();

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public int Restrict {
			get { return _Restrict; }
			set { _Restrict = value; }
		}

		public ZZQLite oZZQLite {
			get { return _oZZQLite; }
		}

		public void Process(string USQL_CODE)
		{
			_oZZQLite = new ZZQLite();
			_oZZQLite.Trans = Trans;
			// Restrict is copied here, so setting it later does not reach this ZZQLite.
			_oZZQLite.Restrict = _Restrict;
			foreach (VContexts row in Trans.Query("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", USQL_CODE)) {
				AttributeMapping mapping = new AttributeMapping();
				mapping.Name = row["COLUMN_NAME"];
				mapping.TableName = row["TABLE_NAME"];
				// Name and ColumnName both take COLUMN_NAME. Rows keep ZZUSQL's ORDINAL order,
				// which becomes the select and sort order.
				mapping.ColumnName = row["COLUMN_NAME"];
				_oZZQLite.AttributeMappings.Add(mapping);
			}
		}
	}

	/// <summary>
	/// A query over declared columns with its filters
	/// </summary>
	public class ZZQLite : BLogic
	{
		private static readonly string[] Operators = { "=", "<>", "<", ">", "<=", ">=" };
		private List<AttributeMapping> _AttributeMappings = new List<AttributeMapping>();
		private List<string> _Clauses = new List<string>();
		private List<object> _Args = new List<object>();
		private int _Restrict = 0;
		private string _SQLStatement = "";

		public List<AttributeMapping> AttributeMappings {
			get { return _AttributeMappings; }
		}

		public int Restrict {
			get { return _Restrict; }
			set { _Restrict = value; }
		}

		public string SQLStatement {
			get { return _SQLStatement; }
		}

		// (column, operator, value); ("", column, value): column contains value;
		// ("ZZLOOKUP_ANY_COLUMN", ";column;column", value): any of the columns contains value
		public void AddXWhereClause(string column, string op, string value)
		{
			// A null or empty value adds no filter.
			if (string.IsNullOrEmpty(value)) {
				return;
			}
			if (column == "" || column == "ZZLOOKUP_ANY_COLUMN") {
				List<string> terms = new List<string>();
				foreach (string name in op.Split(';')) {
					// For example, op ";A;B" and value "x", with A and B declared in table T, give
					// "(T.A LIKE @p0 OR T.B LIKE @p1)" with "%x%" bound twice.
					string term = Term(name, "LIKE", "%" + value + "%");
					if (term != null) {
						terms.Add(term);
					}
				}
				if (terms.Count > 0) {
					_Clauses.Add("(" + string.Join(" OR ", terms) + ")");
				}
			} else {
				// An operator not in the list becomes "=", so only these six ever reach the text.
				string term = Term(column, System.Array.IndexOf(Operators, op) >= 0 ? op : "=", value);
				if (term != null) {
					_Clauses.Add(term);
				}
			}
		}

		// Only a declared column goes into the statement
		private string Term(string name, string op, object value)
		{
			foreach (AttributeMapping mapping in _AttributeMappings) {
				string column = mapping.TableName + "." + mapping.ColumnName;
				if (name == column || name == mapping.ColumnName) {
					_Args.Add(value);
					// The placeholder number is the value's position in _Args, which matches the
					// @pN names Command binds by position.
					return column + " " + op + " @p" + (_Args.Count - 1);
				}
			}
			return null;
		}

		public void Make()
		{
			List<string> columns = new List<string>();
			List<string> tables = new List<string>();
			foreach (AttributeMapping mapping in _AttributeMappings) {
				columns.Add(mapping.TableName + "." + mapping.ColumnName);
				if (!tables.Contains(mapping.TableName)) {
					tables.Add(mapping.TableName);
				}
			}
			// Tables are listed comma-separated, and rows are ordered by every column in turn. For
			// example: "SELECT T.A, T.B FROM T WHERE T.A = @p0 ORDER BY T.A, T.B LIMIT 50".
			_SQLStatement = "SELECT " + string.Join(", ", columns) + " FROM " + string.Join(", ", tables)
				+ (_Clauses.Count > 0 ? " WHERE " + string.Join(" AND ", _Clauses) : "")
				+ " ORDER BY " + string.Join(", ", columns)
				+ (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			// Keyed by statement text, so two statements with the same text share the later
			// values.
			Trans.Prepare(_SQLStatement, _Args);
		}
	}
}
