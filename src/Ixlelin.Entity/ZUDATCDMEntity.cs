/*
 * Maps table ZUDATCDM for StreamContext. TABLE_NAME and COLUMN_NAME together form the key used to
 * retrieve, update and delete a row, and PK_COLUMN_BIT is the only column an update sets.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZUDATCDM: the data dictionary, a row a column
	/// </summary>
	public class ZUDATCDMEntity : EntityObject
	{
		[AttributeMapping(TableName="ZUDATCDM",ColumnName="TABLE_NAME",PrimaryKey=true)]
		public string TABLE_NAME
		{
			get {return _TABLE_NAME;}
			set {_TABLE_NAME = value;}
		}
		[AttributeMapping(TableName="ZUDATCDM",ColumnName="COLUMN_NAME",PrimaryKey=true)]
		public string COLUMN_NAME
		{
			get {return _COLUMN_NAME;}
			set {_COLUMN_NAME = value;}
		}
		[AttributeMapping(TableName="ZUDATCDM",ColumnName="PK_COLUMN_BIT")]
		public bool PK_COLUMN_BIT
		{
			get {return _PK_COLUMN_BIT;}
			set {_PK_COLUMN_BIT = value;}
		}

		private string		_TABLE_NAME		= "";
		private string		_COLUMN_NAME		= "";
		/// <summary>
		/// A NULL PK_COLUMN_BIT read from the database leaves the field as it was, false on a new
		/// instance.
		/// </summary>
		private bool		_PK_COLUMN_BIT		= false;
	}
}
