/*
 * Reads AttributeMapping from a type's public properties to learn its table and columns.
 * StreamContext builds and fills its SQL from these lookups, and uses the Verified flag on a row
 * to choose between insert and update.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dot.StreamObject
{
	/// <summary>
	/// Maps a property to a column of a table
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		private string _Name = "";
		private string _TableName = "";
		private string _ColumnName = "";
		private bool _PrimaryKey = false;

		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}

		public string TableName {
			get { return _TableName; }
			set { _TableName = value; }
		}

		public string ColumnName {
			get { return _ColumnName; }
			set { _ColumnName = value; }
		}

		public bool PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
	}

	/// <summary>
	/// A row of a table, its columns marked with AttributeMapping
	/// </summary>
	public class EntityObject
	{
		private bool _Verified = false;

		public bool Verified {
			get { return _Verified; }
			set { _Verified = value; }
		}

		public static Dictionary<PropertyInfo, AttributeMapping> Mappings(Type type)
		{
			Dictionary<PropertyInfo, AttributeMapping> mappings = new Dictionary<PropertyInfo, AttributeMapping>();
			foreach (PropertyInfo property in type.GetProperties()) {
				// Properties without the attribute are skipped, so only mapped properties are
				// returned. StreamContext reads row values in this same enumeration order.
				AttributeMapping mapping = (AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping));
				if (mapping != null) {
					mappings.Add(property, mapping);
				}
			}
			return mappings;
		}

		public static string TableOf(Type type)
		{
			foreach (AttributeMapping mapping in Mappings(type).Values) {
				// The table name comes from the first mapped property, or is "" when nothing is
				// mapped.
				return mapping.TableName;
			}
			return "";
		}

		// The mapped column a name (COLUMN or TABLE.COLUMN) stands for, null when none
		public static string ColumnOf(Type type, string name)
		{
			foreach (AttributeMapping mapping in Mappings(type).Values) {
				// For example, on ZURELATMEntity both "UID_CODE" and "ZURELATM.UID_CODE" give
				// "UID_CODE".
				if (name == mapping.ColumnName || name == mapping.TableName + "." + mapping.ColumnName) {
					return mapping.ColumnName;
				}
			}
			return null;
		}
	}
}
