/*
 * Builds the WHERE, ORDER BY and LIMIT tail of a SELECT for one mapped entity type, passing values
 * as numbered parameters instead of in the text. Column names go through EntityObject.ColumnOf, so
 * a name the type does not map adds nothing. ToSql appends values to a list the caller owns, and
 * each placeholder takes that list's count when it is written, so the @pN numbers line up with
 * what StreamContext binds.
 */
using System;
using System.Collections.Generic;

namespace Dot.StreamObject
{
	/// <summary>
	/// What to retrieve of an entity type: condition, order, row limit
	/// </summary>
	public class CriteriaRetrieve
	{
		private Type _EntityType;
		private int _Top = 0;
		private Condition _Condition;
		private List<string> _OrderBy = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			_EntityType = entityType;
			_Condition = new Condition(entityType);
		}

		public Type EntityType {
			get { return _EntityType; }
		}

		public int Top {
			get { return _Top; }
			set { _Top = value; }
		}

		public Condition NewCondition()
		{
			// Returns the same root condition on every call, so terms added through repeated calls
			// are ANDed together.
			return _Condition;
		}

		public void OrderBy(string column, bool asc)
		{
			string name = EntityObject.ColumnOf(_EntityType, column);
			if (name != null) {
				_OrderBy.Add(name + (asc ? " ASC" : " DESC"));
			}
		}

		public string ToSql(List<object> args)
		{
			string where = _Condition.ToSql(args);
			// For example, a term on UID_CODE, ascending order on ORDINAL and Top 5 give " WHERE
			// UID_CODE = @p0 ORDER BY ORDINAL ASC LIMIT 5". With nothing set, the result is "".
			return (where == "" ? "" : " WHERE " + where)
				+ (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
				+ (_Top > 0 ? " LIMIT " + _Top : "");
		}
	}

	/// <summary>
	/// Terms AND-ed together; child conditions OR-ed together, AND-ed with the terms
	/// </summary>
	public class Condition
	{
		private Type _EntityType;
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Children = new List<Condition>();

		public Condition(Type entityType)
		{
			_EntityType = entityType;
		}

		public new void Equals(string column, object data)
		{
			Add(column, "=", data);
		}

		public void GreaterThan(string column, object data)
		{
			Add(column, ">", data);
		}

		public void LessThan(string column, object data)
		{
			Add(column, "<", data);
		}

		// column contains data
		public void Expression(string column, string data)
		{
			Add(column, "LIKE", "%" + data + "%");
		}

		public Condition NewCondition()
		{
			Condition child = new Condition(_EntityType);
			_Children.Add(child);
			return child;
		}

		private void Add(string column, string op, object data)
		{
			string name = EntityObject.ColumnOf(_EntityType, column);
			if (name != null) {
				_Terms.Add(name + " " + op + " ");
				_Values.Add(data);
			}
		}

		public string ToSql(List<object> args)
		{
			List<string> parts = new List<string>();
			for (int i = 0; i < _Terms.Count; i++) {
				// For example, terms A and B plus one child holding C, starting from an empty
				// list, give "A = @p0 AND B = @p1 AND ((C = @p2))".
				parts.Add(_Terms[i] + "@p" + args.Count);
				args.Add(_Values[i]);
			}
			List<string> children = new List<string>();
			foreach (Condition child in _Children) {
				string sql = child.ToSql(args);
				// A child with no terms yields "" and is left out, so empty children add nothing.
				if (sql != "") {
					children.Add("(" + sql + ")");
				}
			}
			if (children.Count > 0) {
				parts.Add("(" + string.Join(" OR ", children) + ")");
			}
			return string.Join(" AND ", parts);
		}
	}
}
