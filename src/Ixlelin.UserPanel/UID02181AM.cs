/*
 * Maintains records in table ZURELATM, each keyed by RELY_CODE and UID_CODE and holding a table
 * name, column name, ordinal and link table and column. Initialize must run once the inherited
 * ZZLiveBlock, Trans and ZZLOGON_ID are set, because it copies them into the helper objects that
 * later calls use. AddNew and Update first run Verify, which reports problems by adding
 * LogisticException entries to the entity's Exceptions instead of throwing. Search fills a Wxf row
 * set from query QID02181A, while Retrieves loads one record at a time in RELY_CODE order for
 * first, last, next and previous moves. The query fields and _DataPermission are reused across
 * methods, and each method sets them again before it uses them.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02181AM : BLogic
	{
		/// <summary>
		/// Passed to ZZTrace.Debug as the source name of trace messages.
		/// </summary>
		const string ZFILE_NAME = "UID02181AM";
		const string IXLELIN_EDITION = "MIN";		
		/// <summary>
		/// Scratch query state shared by Verify, Retrieves, Update and Delete; each lookup builds a
		/// new CriteriaRetrieve and Condition before querying, so nothing carries over between
		/// calls.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;
		/// <summary>
		/// Supplies field defaults for Default(); its UID_CODE is set in the constructor so it is
		/// in place before any call.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// Adds row-level access filters to a Condition; its TABLE_NAME picks whose rules apply and
		/// is switched by Verify, so later steps set it back to ZURELATM where needed.
		/// </summary>
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		/// <summary>
		/// Checks screen-level rights (ACCESS, ADDNEW, UPDATE, DELETE) for screen UID02181A and the
		/// logged-on user.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Reads user settings; Retrieves uses it for ZZOrderByAsc.
		/// </summary>
		private ZZSetting _Setting = new ZZSetting();
		/// <summary>
		/// Formats stored DateTime audit values into the string fields of the returned entity.
		/// </summary>
		private XConvert _Convert = new XConvert();
		
		public UID02181AM()
		{
			this.objDefault.UID_CODE = "UID02181A";
		}

		/// <summary>
		/// Copies the transaction, live block and logon id into each helper, since the helpers work
		/// from their own copies; call it before any other method.
		/// </summary>
		public void Initialize()
		{
			this.objDefault.ZZLiveBlock = this.ZZLiveBlock;
			this.objDefault.Trans = this.Trans;
			this.objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

			this._Convert.ZZLiveBlock = this.ZZLiveBlock;
			this._Convert.Trans = this.Trans;

			this._DataPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DataPermission.Trans = this.Trans;
			this._DataPermission.TABLE_NAME = "ZURELATM";
			this._DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
			// Loads the access rights for ZURELATM under the current user; AddNew calls this again
			// before reading ACCESS_AUTH.
			this._DataPermission.DataAccessRight();

			this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DocsPermission.Trans = this.Trans;
			this._Setting.ZZLOGON_ID = this.ZZLOGON_ID;			
			this._Setting.Trans = this.Trans;
		}

		/// <summary>
		/// Normalizes and validates one entity in place and returns the same object; the result
		/// counts as valid only when Exceptions is empty. RELY_CODE and UID_CODE must not be null
		/// here, because Trim is called on them.
		/// </summary>
		public UID02181AE Verify(UID02181AE _Entity)
		{
			 // String Fixed
			 _Entity.RELY_CODE = _Entity.RELY_CODE.Trim();
			 // Only the two codes are trimmed; TABLE_NAME and COLUMN_NAME are checked as given.
			 _Entity.UID_CODE = _Entity.UID_CODE.Trim();
			 // 1.) Mandatory Error Process
			if (_Entity.RELY_CODE.IsNullOrEmpty()) {
			     _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataMiss"));
			}
			if (_Entity.UID_CODE.IsNullOrEmpty()) {
			     _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss"));
			}
			if (_Entity.TABLE_NAME.IsNullOrEmpty()) {
			     _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataMiss"));
			}
			if (_Entity.COLUMN_NAME.IsNullOrEmpty()) {
			     _Entity.Exceptions.Add(new LogisticException("COLUMN_NAME", "DataMiss"));
			}
			// 2.) Relation Error Process
				if (!_Entity.RELY_CODE.IsNullOrEmpty()) {
					this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPRGHDMEntity));
					this.objRetrieveEntity.Top = 1;
					this.objCondition = this.objRetrieveEntity.NewCondition();
					this.objCondition.Equals("UID_CODE", _Entity.RELY_CODE);
					this._DataPermission.TABLE_NAME = "ZUPRGHDM";
					// The lookup is filtered by the user's rights on ZUPRGHDM, so a header the
					// user may not see is reported as DataNotFd just like one that does not exist.
					this._DataPermission.AccessCondition(this.objCondition);

					this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

					if (this.objEntityContainer.Count == 0) {
					     _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd", _Entity.RELY_CODE));
					} else {
						  ZUPRGHDMEntity Z_EntityObject = (ZUPRGHDMEntity)objEntityContainer[0];
						  if (Z_EntityObject.Verified) {
						       // On a match the code is replaced by the stored UID_CODE, so the
						       // entity carries the value exactly as held in ZUPRGHDM.
						       _Entity.RELY_CODE = Z_EntityObject.UID_CODE;
						  } else {
						       _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd", _Entity.RELY_CODE));
						  }
					}
				}

				// UID_CODE is checked against the same ZUPRGHDM column as RELY_CODE, so both codes
				// must name existing ZUPRGHDM rows.
				if (!_Entity.UID_CODE.IsNullOrEmpty()) {
					this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPRGHDMEntity));
					this.objRetrieveEntity.Top = 1;
					this.objCondition = this.objRetrieveEntity.NewCondition();
					this.objCondition.Equals("UID_CODE", _Entity.UID_CODE);
					this._DataPermission.TABLE_NAME = "ZUPRGHDM";
					this._DataPermission.AccessCondition(this.objCondition);

					this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

					if (this.objEntityContainer.Count == 0) {
					     _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
					} else {
						  ZUPRGHDMEntity Z_EntityObject = (ZUPRGHDMEntity)objEntityContainer[0];
						  if (Z_EntityObject.Verified) {
						       _Entity.UID_CODE = Z_EntityObject.UID_CODE;
						  } else {
						       _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
						  }
					}
				}

				// TABLE_NAME is checked against ZUDATCDM but, unlike the codes, is never
				// overwritten; COLUMN_NAME and the link fields are not checked against any table.
				if (!_Entity.TABLE_NAME.IsNullOrEmpty()) {
					this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZUDATCDMEntity));
					this.objRetrieveEntity.Top = 1;
					this.objCondition = this.objRetrieveEntity.NewCondition();
					this.objCondition.Equals("TABLE_NAME", _Entity.TABLE_NAME);
					this._DataPermission.TABLE_NAME = "ZUDATCDM";
					this._DataPermission.AccessCondition(this.objCondition);

					this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

					if (this.objEntityContainer.Count == 0) {
					     _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd", _Entity.TABLE_NAME));
					} else {
						  ZUDATCDMEntity Z_EntityObject = (ZUDATCDMEntity)objEntityContainer[0];
						  if (Z_EntityObject.Verified) {
						  } else {
						       _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd", _Entity.TABLE_NAME));
						  }
					}
				}

			return _Entity;
		}

		/// <summary>
		/// Returns a new list in input order, but the entities in it are the same objects, each
		/// changed in place by Verify.
		/// </summary>
		public List<UID02181AE> Verify(List<UID02181AE> _Entitys)
		{
			List<UID02181AE> v_Entitys = new List<UID02181AE>();
			foreach (UID02181AE v_Entity in _Entitys) {
				v_Entitys.Add(this.Verify(v_Entity));
			}
			return v_Entitys;
		}

		/// <summary>
		/// Each field is replaced by what objDefault returns for that field name given its current
		/// value; the entity is changed in place and returned.
		/// </summary>
		public UID02181AE Default(UID02181AE _Entity)
		{
			_Entity.RELY_CODE = this.objDefault.getDefault("RELY_CODE", _Entity.RELY_CODE);
			_Entity.UID_CODE = this.objDefault.getDefault("UID_CODE", _Entity.UID_CODE);
			_Entity.TABLE_NAME = this.objDefault.getDefault("TABLE_NAME", _Entity.TABLE_NAME);
			_Entity.COLUMN_NAME = this.objDefault.getDefault("COLUMN_NAME", _Entity.COLUMN_NAME);
			_Entity.ORDINAL = this.objDefault.getDefault("ORDINAL", _Entity.ORDINAL);
			_Entity.LNK_TABLE_NAME = this.objDefault.getDefault("LNK_TABLE_NAME", _Entity.LNK_TABLE_NAME);
			_Entity.LNK_COLUMN_NAME = this.objDefault.getDefault("LNK_COLUMN_NAME", _Entity.LNK_COLUMN_NAME);

			return _Entity;
		}

		public List<UID02181AE> Default(List<UID02181AE> _Entitys)
		{
			List<UID02181AE> v_Entitys = new List<UID02181AE>();
			foreach (UID02181AE v_Entity in _Entitys) {
				v_Entitys.Add(this.Default(v_Entity));
			}
			return v_Entitys;
		}

		/// <summary>
		/// Builds a list of ZURELATM rows from the stored query QID02181A plus the screen's filters
		/// and returns it in _Entity.Wxf; without ACCESS right only a NotAccessRight error is
		/// returned.
		/// </summary>
		public UID02181AE Search(XEventArgs objEventArgs, UID02181AE _Entity)
		{
			 if (!_DocsPermission.AccessRight("UID02181A", this.ZZLOGON_ID, "ACCESS")) {
			     _Entity.Exceptions.Add(new LogisticException("UID02181A", "NotAccessRight"));
			     return _Entity;
			 }

			// Process SQL Statement
			ZZSQLStatement cSQLBuilder = new ZZSQLStatement();
			cSQLBuilder.Trans = Trans;
			cSQLBuilder.UID_CODE = "UID02181A";
			cSQLBuilder.ZZLiveBlock = ZZLiveBlock;
			// The statement is limited to one row more than the reader takes: for Top 50 the SQL
			// allows 51 rows, while Data.Top below reads 50.
			cSQLBuilder.Restrict = objEventArgs.Top+1;
			cSQLBuilder.Process("QID02181A");

			ZZQLite oSqlLite = cSQLBuilder.oZZQLite;
			// Each filter takes its operator type from key Tn and its value from key Vn of the
			// event data, one pair per column: T1/V1 for RELY_CODE, T2/V2 for UID_CODE, T3/V3 for
			// TABLE_NAME.
			oSqlLite.AddXWhereClause("ZURELATM.RELY_CODE", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			oSqlLite.AddXWhereClause("ZURELATM.UID_CODE", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			oSqlLite.AddXWhereClause("ZURELATM.TABLE_NAME", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			oSqlLite.Make();

			// Retrieve data from database to hashtable
			QueryRows Data = new QueryRows(Trans);
			Data.CommandText = oSqlLite.SQLStatement;
			Data.Top = objEventArgs.Top;
			Data.Open();

			// Declare Wxf
			Wxf Wxf = new Wxf();
			Wxf.XDeclareStart();
			// Wxf columns are declared in AttributeMappings order, and each row's values are read
			// by position in that same order below, so mapping order must match the select list.
			foreach (AttributeMapping cMapping in oSqlLite.AttributeMappings) {
				Wxf.XDeclare(cMapping);
			}
			Wxf.XDeclareFinal();

			ZZCOLUMN trn_cColumn = new ZZCOLUMN();
			trn_cColumn.Trans = Trans;
			string pkData;
			object value;
			int i;
			while (!Data.EOF) {
				pkData = "";
				Wxf.AddNew();
				i = 0;
				foreach (AttributeMapping cMapping in oSqlLite.AttributeMappings) {
					value = Data[i];
					Wxf[cMapping.Name] = value;
					// Loads column metadata to learn whether this column is part of the primary
					// key.
					trn_cColumn.getDefault(cMapping.TableName, cMapping.ColumnName);
					if (trn_cColumn.PK_COLUMN_BIT) {
				  		if (pkData != "") {
             								 pkData += "|";
         								}
						 		// Each key column is encoded as name=value and the parts are
						 		// joined with "|"; for keys RELY_CODE=A and UID_CODE=B the result
						 		// is Base64Encoder("RELY_CODE=A") + "|" +
						 		// Base64Encoder("UID_CODE=B").
						 		pkData += ZZGeneral.Base64Encoder(cMapping.ColumnName+"="+value);
					}
					i++;
				}
				Wxf.PK_DATA = pkData;
				Wxf.Update();
				Data.MoveNext();
			}
			Data.Close();

			_Entity.Wxf =  Wxf;
			return _Entity;
		}

		/// <summary>
		/// Loads a single ZURELATM record into _Entity according to the move in
		/// objEventArgs.UDEF_CODE; Top comes from the event, and only the first row returned is
		/// used.
		/// </summary>
		public UID02181AE Retrieves(XEventArgs objEventArgs, UID02181AE _Entity)
		{
			 if (!_DocsPermission.AccessRight("UID02181A", this.ZZLOGON_ID, "ACCESS")) {
			     _Entity.Exceptions.Add(new LogisticException("UID02181A", "NotAccessRight"));
			     return _Entity;
			 }

			List<UID02181AE> v_Entitys = new List<UID02181AE>();

			this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZURELATMEntity));
			this.objRetrieveEntity.Top = objEventArgs.Top;
			this.objCondition = this.objRetrieveEntity.NewCondition();
			// Sort direction comes from user setting ZZOrderByAsc, with YES passed as the default;
			// every move below is written in terms of this flag.
			bool ASC = this._Setting.getBoolean("ZZOrderByAsc", "YES");

			switch (objEventArgs.UDEF_CODE) {
          // Move First Data
				case "FIRST":
				     this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
				break;
				case "LAST" :
				     // LAST reverses the sort, so the first row returned is the last one in normal
				     // order.
				     this.objRetrieveEntity.OrderBy("RELY_CODE", !ASC);
				break;
          case "NEXT" :
              // NEXT starts from P_DATA when it is set, otherwise from the current RELY_CODE; with
              // ASC true and a start of B it asks for RELY_CODE greater than B sorted ascending,
              // so the first row is the next key.
              if (_Entity.P_DATA == "") {
                  if (ASC) {
                      this.objCondition.GreaterThan("RELY_CODE", _Entity.RELY_CODE);
                  } else {
                      this.objCondition.LessThan("RELY_CODE", _Entity.RELY_CODE);
                  }

                  this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
              } else {
                  if (ASC) {
                      this.objCondition.GreaterThan("RELY_CODE", _Entity.P_DATA);
                  } else {
                      this.objCondition.LessThan("RELY_CODE", _Entity.P_DATA);
                  }

                  this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
              }
          break;
          case "PREV" :
              // PREV uses the opposite comparison and the reversed sort, so the first row is the
              // nearest key before the current one; with ASC true and current C it takes RELY_CODE
              // less than C in descending order.
              if (ASC) {
                  this.objCondition.LessThan("RELY_CODE", _Entity.RELY_CODE);
              } else {
                  this.objCondition.GreaterThan("RELY_CODE", _Entity.RELY_CODE);
              }

              this.objRetrieveEntity.OrderBy("RELY_CODE", !ASC);
          break;
			    case "CANCEL" :
			         this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
			    break;
			    case "LOOKUP" :
					     ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
						  ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
						  String lookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
						  String lookupData = objEventArgs.Data["LOOKUP_DATA"];
						  // A ";" is appended before splitting, so "RELY_CODE;UID_CODE" gives
						  // three entries, the last one empty, and "RELY_CODE" gives two.
						  lookupColumnName = lookupColumnName + ";";
						  String[] lookupColumn = lookupColumnName.Split(';');

						  int i = 0;
						  while (i < lookupColumn.Length) {
						      String lookupCode = lookupColumn[i];
								// With more than one item in the event data each column's
								// expression goes into its own sub-condition of objCondition;
								// otherwise it is added to objCondition itself.
								if (objEventArgs.Data.Count > 1) {
						  	       Condition tmpCondition = this.objCondition.NewCondition();
								       tmpCondition.Expression(lookupCode, lookupData);
								} else {
								       this.objCondition.Expression(lookupCode, lookupData);
								}
						      i++;
						  }
						  this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
			    break;
			    case "ACTIVETAB" :
						  if (_Entity.RELY_CODE != "") {
						      this.objCondition.Equals("RELY_CODE", _Entity.RELY_CODE);
						  }
						  if (_Entity.UID_CODE != "") {
						      this.objCondition.Equals("UID_CODE", _Entity.UID_CODE);
						  }
					     this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
			    break;
			    default :
						  // Without a recognized move the current keys act as equality filters;
						  // with both empty there is no filter and the first record in sort order
						  // is loaded.
						  if (_Entity.RELY_CODE != "") {
						      this.objCondition.Equals("RELY_CODE", _Entity.RELY_CODE);
						  }
						  if (_Entity.UID_CODE != "") {
						      this.objCondition.Equals("UID_CODE", _Entity.UID_CODE);
						  }
					     this.objRetrieveEntity.OrderBy("RELY_CODE", ASC);
			    break;
			}
			// Applied after the switch so every move is limited to rows the user may access.
			this._DataPermission.AccessCondition(this.objCondition);
			List<ZURELATMEntity> Entitys = this.Trans.RetrieveEntitys<ZURELATMEntity>(this.objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + Entitys.Count);
			// An empty result is reported by move: NEXT gives DataEOF, PREV gives DataBOF, FIRST
			// and LAST give DataBlank; LOOKUP and ACTIVETAB return the entity unchanged with no
			// error, CANCEL only marks it Verified, and any other code leaves it as it was.
			if (Entitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT") {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataEOF", "DataEOF"));
			    return _Entity;
			}
			else if (Entitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV") {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataBOF", "DataBOF"));
			    return _Entity;
			}
			else if (Entitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST")) {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataBlank", "DataBlank"));
			    return _Entity;
			}
			else if (Entitys.Count == 0 &&
			        (objEventArgs.UDEF_CODE == "LOOKUP" ||
			        objEventArgs.UDEF_CODE == "ACTIVETAB")) {
			}
			else if (Entitys.Count == 0) {
			     if (objEventArgs.UDEF_CODE == "CANCEL") {
			         _Entity.DATA_STATUS_CODE = "Verified";
			     }
			}
			else {
			     ZURELATMEntity dataEntity = Entitys[0];
			     ZZTrace.IXLELIN_DEBUG_LOG = true;
			     _Entity.RELY_CODE = dataEntity.RELY_CODE;
			     _Entity.UID_CODE = dataEntity.UID_CODE;
			     _Entity.TABLE_NAME = dataEntity.TABLE_NAME;
			     _Entity.COLUMN_NAME = dataEntity.COLUMN_NAME;
			     _Entity.ORDINAL = dataEntity.ORDINAL;
			     _Entity.LNK_TABLE_NAME = dataEntity.LNK_TABLE_NAME;
			     _Entity.LNK_COLUMN_NAME = dataEntity.LNK_COLUMN_NAME;

			     // Audit dates are returned as strings formatted by _Convert, and the security
			     // codes are copied so the screen can show them.
			     _Entity.UZADD_DATE = this._Convert.ToDateTimeString(dataEntity.ZADD_DATE);
			     _Entity.UZADD_USER = dataEntity.ZADD_USER;
			     _Entity.UZCHG_DATE = this._Convert.ToDateTimeString(dataEntity.ZCHG_DATE);
			     _Entity.UZCHG_USER = dataEntity.ZCHG_USER;
			     _Entity.USECURITY_CODE1 = dataEntity.ZSECURITY_CODE1;
			     _Entity.USECURITY_CODE2 = dataEntity.ZSECURITY_CODE2;
			     _Entity.USECURITY_CODE3 = dataEntity.ZSECURITY_CODE3;
			     _Entity.USECURITY_CODE4 = dataEntity.ZSECURITY_CODE4;
			     _Entity.USECURITY_CODE5 = dataEntity.ZSECURITY_CODE5;
			     _Entity.USECURITY_CODE6 = dataEntity.ZSECURITY_CODE6;

			     _Entity.DATA_STATUS_CODE = "Verified";
			 }
			 return _Entity;
		}

		/// <summary>
		/// Inserts one record after checking the ADDNEW right and running Verify; any error returns
		/// the entity without saving.
		/// </summary>
		public UID02181AE AddNew(UID02181AE _Entity)
		{
			 if (!_DocsPermission.AccessRight("UID02181A", this.ZZLOGON_ID, "ADDNEW")) {
			     _Entity.Exceptions.Add(new LogisticException("UID02181A", "NotAddnewRight"));
			     return _Entity;
			 }

			// Set Default ATVT_CODE
			_Entity.ATVT_CODE = "ADDNEW";

			// Verify
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
			    return _Entity;
			}

			ZURELATMEntity dataEntity = new ZURELATMEntity();
			ZZHDKeyLib _ZZHDKeyLib = new ZZHDKeyLib();
			_ZZHDKeyLib.Trans = Trans;

			dataEntity.RELY_CODE = _Entity.RELY_CODE;
			dataEntity.UID_CODE = _Entity.UID_CODE;
			// Fills dataEntity from the row with this key if one exists; a row marked Verified
			// means the key is already taken.
			Trans.RetrieveEntity(dataEntity);

			if (dataEntity.Verified) {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataExist", _Entity.RELY_CODE));
			    return _Entity;
			} else {
			    // Only the add date and user are set here; the change fields stay as the new
			    // entity holds them and are still copied back below.
			    dataEntity.ZADD_DATE = System.DateTime.Now;
			    dataEntity.ZADD_USER = this.ZZLOGON_ID;

		   	 // Verify left TABLE_NAME on a lookup table, so it is set back to ZURELATM and the
		   	 // rights reloaded before the security codes are read.
		   	 this._DataPermission.TABLE_NAME = "ZURELATM";
		   	 this._DataPermission.DataAccessRight();
			    // The new row is stamped with the security codes and right level from the user's
			    // access settings for ZURELATM.
			    dataEntity.ZSECURITY_CODE1 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			    dataEntity.ZSECURITY_CODE2 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			    dataEntity.ZSECURITY_CODE3 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			    dataEntity.ZSECURITY_CODE4 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			    dataEntity.ZSECURITY_CODE5 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			    dataEntity.ZSECURITY_CODE6 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			    dataEntity.ZSECURITY_RIGHT = this._DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			    _Entity.UZADD_DATE = this._Convert.ToDateTimeString(dataEntity.ZADD_DATE);
			    _Entity.UZADD_USER = dataEntity.ZADD_USER;
			    _Entity.UZCHG_DATE = this._Convert.ToDateTimeString(dataEntity.ZCHG_DATE);
			    _Entity.UZCHG_USER = dataEntity.ZCHG_USER;
			    _Entity.USECURITY_CODE1 = dataEntity.ZSECURITY_CODE1;
			    _Entity.USECURITY_CODE2 = dataEntity.ZSECURITY_CODE2;
			    _Entity.USECURITY_CODE3 = dataEntity.ZSECURITY_CODE3;
			    _Entity.USECURITY_CODE4 = dataEntity.ZSECURITY_CODE4;
			    _Entity.USECURITY_CODE5 = dataEntity.ZSECURITY_CODE5;
			    _Entity.USECURITY_CODE6 = dataEntity.ZSECURITY_CODE6;

			    //>> Set Value to Entity
        dataEntity.RELY_CODE = _Entity.RELY_CODE;
			    dataEntity.UID_CODE = _Entity.UID_CODE;
			    dataEntity.TABLE_NAME = _Entity.TABLE_NAME;
			    dataEntity.COLUMN_NAME = _Entity.COLUMN_NAME;
			    dataEntity.ORDINAL = _Entity.ORDINAL;
			    dataEntity.LNK_TABLE_NAME = _Entity.LNK_TABLE_NAME;
			    dataEntity.LNK_COLUMN_NAME = _Entity.LNK_COLUMN_NAME;
			    //<<

			    Trans.SaveChanges(dataEntity);
			    _Entity.DATA_STATUS_CODE = "Verified";
			    return _Entity;
			}
		}

		/// <summary>
		/// Saves changes to an existing record found by RELY_CODE and UID_CODE, after the UPDATE
		/// right, the mandatory checks and Verify all pass.
		/// </summary>
		public UID02181AE Update(UID02181AE _Entity)
		{
			 if (!_DocsPermission.AccessRight("UID02181A", this.ZZLOGON_ID, "UPDATE")) {
			     _Entity.Exceptions.Add(new LogisticException("UID02181A", "NotUpdateRight"));
			     return _Entity;
			 }

			// Set Default ATVT_CODE
			_Entity.ATVT_CODE = "UPDATE";
			// Mandatory Check
			if (_Entity.RELY_CODE == "") {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataMiss"));
			}
			if (_Entity.UID_CODE == "") {
			    _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss"));
			}

			// Verify
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
			    return _Entity;
			}

			this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZURELATMEntity));
			this.objCondition = this.objRetrieveEntity.NewCondition();
			this.objCondition.Equals("RELY_CODE", _Entity.RELY_CODE);
			this.objCondition.Equals("UID_CODE", _Entity.UID_CODE);
			// Set back to ZURELATM after Verify switched it; UpdateCondition limits the lookup to
			// rows the user may change, so other rows are reported as DataNotFd.
			this._DataPermission.TABLE_NAME = "ZURELATM";
			this._DataPermission.UpdateCondition(this.objCondition);

			EntityObject oEntityObject = Trans.RetrieveEntity(this.objRetrieveEntity);
			if (oEntityObject != null) {
				ZURELATMEntity dataEntity = (ZURELATMEntity)oEntityObject;
				if (dataEntity.Verified) {
					   dataEntity.ZCHG_DATE = System.DateTime.Now;
			    	dataEntity.ZCHG_USER = this.ZZLOGON_ID;


				    //>> Set Value to Entity
           dataEntity.RELY_CODE = _Entity.RELY_CODE;
				    dataEntity.UID_CODE = _Entity.UID_CODE;
				    dataEntity.TABLE_NAME = _Entity.TABLE_NAME;
				    dataEntity.COLUMN_NAME = _Entity.COLUMN_NAME;
				    dataEntity.ORDINAL = _Entity.ORDINAL;
				    dataEntity.LNK_TABLE_NAME = _Entity.LNK_TABLE_NAME;
				    dataEntity.LNK_COLUMN_NAME = _Entity.LNK_COLUMN_NAME;
				    //<<

            Trans.SaveChanges(dataEntity);

				    // Audit fields are read back after saving, so the add date and user come from
				    // the stored row and the change fields show this update.
				    _Entity.UZADD_DATE = this._Convert.ToDateTimeString(dataEntity.ZADD_DATE);
				    _Entity.UZADD_USER = dataEntity.ZADD_USER;
				    _Entity.UZCHG_DATE = this._Convert.ToDateTimeString(dataEntity.ZCHG_DATE);
				    _Entity.UZCHG_USER = dataEntity.ZCHG_USER;
				    _Entity.USECURITY_CODE1 = dataEntity.ZSECURITY_CODE1;
				    _Entity.USECURITY_CODE2 = dataEntity.ZSECURITY_CODE2;
				    _Entity.USECURITY_CODE3 = dataEntity.ZSECURITY_CODE3;
				    _Entity.USECURITY_CODE4 = dataEntity.ZSECURITY_CODE4;
				    _Entity.USECURITY_CODE5 = dataEntity.ZSECURITY_CODE5;
				    _Entity.USECURITY_CODE6 = dataEntity.ZSECURITY_CODE6;
				    _Entity.DATA_STATUS_CODE = "Verified";
				} else {
				    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd"));
				}
			} else {
				_Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd"));
			}
			return _Entity;
		}

		/// <summary>
		/// Deletes the record with the given keys; Verify is not run, and the mandatory checks
		/// return at the first missing key, so at most one DataMiss is reported.
		/// </summary>
		public UID02181AE Delete(UID02181AE _Entity)
		{
			 if (!_DocsPermission.AccessRight("UID02181A", this.ZZLOGON_ID, "DELETE")) {
			     _Entity.Exceptions.Add(new LogisticException("UID02181A", "NotDeleteRight"));
			     return _Entity;
			 }

			// Set Default ATVT_CODE
			_Entity.ATVT_CODE = "DELETE";
			// Mandatory Check
			if (_Entity.RELY_CODE == "") {
			    _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataMiss"));
			    return _Entity;
			}
			if (_Entity.UID_CODE == "") {
			    _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss"));
			    return _Entity;
			}

			this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZURELATMEntity));
			this.objCondition = this.objRetrieveEntity.NewCondition();
			this.objCondition.Equals("RELY_CODE", _Entity.RELY_CODE);
			this.objCondition.Equals("UID_CODE", _Entity.UID_CODE);
			// DeleteCondition limits the lookup to rows the user may delete, so other rows are
			// reported as DataNotFd.
			this._DataPermission.DeleteCondition(this.objCondition);
			EntityObject oEntityObject = Trans.RetrieveEntity(this.objRetrieveEntity);
			if (oEntityObject != null) {
			    if (oEntityObject.Verified) {
			        // On success the entity comes back with no new exceptions and an unchanged
			        // DATA_STATUS_CODE; an empty Exceptions list is the success signal.
			        Trans.DeleteEntity(oEntityObject);
			    } else {
			        _Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd"));
			        return _Entity;
			    }
			} else {
				_Entity.Exceptions.Add(new LogisticException("RELY_CODE", "DataNotFd"));
			}
			return _Entity;
		}

		/// <summary>
		/// Returns the entity unchanged; the method argument is not read.
		/// </summary>
		public UID02181AE UserDefine(XEventArgs cMethod, UID02181AE _Entity)
		{
			return _Entity;
		}
	}
}
