/*
 * Maps table ZURELATM for StreamContext. RELY_CODE and UID_CODE together form the key used by
 * retrieve-by-key, update and delete, and every other column is written by inserts and updates.
 * ZZDataPermission adds conditions on the columns ZSECURITY_CODE1 to 6 and ZSECURITY_RIGHT, so
 * ColumnOf resolves those names for this type.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZURELATM: which program refers to which table and column
	/// </summary>
	public class ZURELATMEntity : EntityObject
	{
		/// <summary>
		/// First key column. SaveChanges on a Verified entity puts it in the WHERE clause, not in
		/// SET.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="RELY_CODE",PrimaryKey=true)]
		public string RELY_CODE
		{
			get {return _RELY_CODE;}
			set {_RELY_CODE = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="UID_CODE",PrimaryKey=true)]
		public string UID_CODE
		{
			get {return _UID_CODE;}
			set {_UID_CODE = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="TABLE_NAME")]
		public string TABLE_NAME
		{
			get {return _TABLE_NAME;}
			set {_TABLE_NAME = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="COLUMN_NAME")]
		public string COLUMN_NAME
		{
			get {return _COLUMN_NAME;}
			set {_COLUMN_NAME = value;}
		}
		/// <summary>
		/// Fill converts the database value with Convert.ChangeType, so a numeric type of another
		/// width still fits this int.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="ORDINAL")]
		public int ORDINAL
		{
			get {return _ORDINAL;}
			set {_ORDINAL = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="LNK_TABLE_NAME")]
		public string LNK_TABLE_NAME
		{
			get {return _LNK_TABLE_NAME;}
			set {_LNK_TABLE_NAME = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="LNK_COLUMN_NAME")]
		public string LNK_COLUMN_NAME
		{
			get {return _LNK_COLUMN_NAME;}
			set {_LNK_COLUMN_NAME = value;}
		}
		/// <summary>
		/// Left at DateTime.MinValue, this is written as NULL. A NULL read back leaves the field's
		/// current value, which is MinValue on a new instance.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get {return _ZADD_DATE;}
			set {_ZADD_DATE = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZADD_USER")]
		public string ZADD_USER
		{
			get {return _ZADD_USER;}
			set {_ZADD_USER = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get {return _ZCHG_DATE;}
			set {_ZCHG_DATE = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZCHG_USER")]
		public string ZCHG_USER
		{
			get {return _ZCHG_USER;}
			set {_ZCHG_USER = value;}
		}
		/// <summary>
		/// AccessCondition adds ZSECURITY_CODE1 = the user's SECURITY_CODE1 when that value is not
		/// empty, and codes 2 to 6 work the same way.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get {return _ZSECURITY_CODE1;}
			set {_ZSECURITY_CODE1 = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get {return _ZSECURITY_CODE2;}
			set {_ZSECURITY_CODE2 = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get {return _ZSECURITY_CODE3;}
			set {_ZSECURITY_CODE3 = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get {return _ZSECURITY_CODE4;}
			set {_ZSECURITY_CODE4 = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get {return _ZSECURITY_CODE5;}
			set {_ZSECURITY_CODE5 = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get {return _ZSECURITY_CODE6;}
			set {_ZSECURITY_CODE6 = value;}
		}
		/// <summary>
		/// UpdateCondition keeps rows whose ZSECURITY_RIGHT is below the user's SECURITY_RIGHT plus
		/// one. For example, a right of 3 gives ZSECURITY_RIGHT &lt; 4.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get {return _ZSECURITY_RIGHT;}
			set {_ZSECURITY_RIGHT = value;}
		}

		/// <summary>
		/// Strings start as "" and numbers as 0, so a new entity inserts empty text and zeros
		/// rather than NULL, except for the dates.
		/// </summary>
		private string		_RELY_CODE		= "";
		private string		_UID_CODE		= "";
		private string		_TABLE_NAME		= "";
		private string		_COLUMN_NAME		= "";
		private int		_ORDINAL		= 0;
		private string		_LNK_TABLE_NAME		= "";
		private string		_LNK_COLUMN_NAME		= "";
		private DateTime		_ZADD_DATE		= DateTime.MinValue;
		private string		_ZADD_USER		= "";
		private DateTime		_ZCHG_DATE		= DateTime.MinValue;
		private string		_ZCHG_USER		= "";
		private string		_ZSECURITY_CODE1		= "";
		private string		_ZSECURITY_CODE2		= "";
		private string		_ZSECURITY_CODE3		= "";
		private string		_ZSECURITY_CODE4		= "";
		private string		_ZSECURITY_CODE5		= "";
		private string		_ZSECURITY_CODE6		= "";
		private int		_ZSECURITY_RIGHT		= 0;
	}
}
