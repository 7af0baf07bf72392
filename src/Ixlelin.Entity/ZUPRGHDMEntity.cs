/*
 * Maps table ZUPRGHDM for StreamContext, with UID_CODE as both its only column and its key.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZUPRGHDM: the programs
	/// </summary>
	public class ZUPRGHDMEntity : EntityObject
	{
		[AttributeMapping(TableName="ZUPRGHDM",ColumnName="UID_CODE",PrimaryKey=true)]
		public string UID_CODE
		{
			get {return _UID_CODE;}
			set {_UID_CODE = value;}
		}

		private string		_UID_CODE		= "";
	}
}
