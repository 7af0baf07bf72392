/*
 * Handles one data-entry screen over ZURELATM rows keyed by RELY_CODE and UID_CODE. UID02181AUI
 * receives page events and passes each one to the model _UID02181AM, together with the view's
 * entity and, for retrieve and user events, the shared _XEventArgs. It copies the returned entity
 * back into the view _UID02181AV only when that result is accepted, but it always copies back the
 * exception list. OnInit must run first, because it supplies the DbName that Process uses to open
 * the writable StreamContext shared by the model and the handlers. UID02181AE holds the mapped
 * columns along with status, security and audit fields.
 */
namespace Ixlelin.UserPanel
{
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.UI;

	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework.UI;
	using Ixlelin.Framework.Business;

	/// <summary>
	/// Type : Ixlelin.Framework.Business.BaseAction 
	/// </summary>
	public class UID02181AUI : BaseAction
	{
		/// <summary>
		/// Tag passed as the first argument to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME					 = "UID02181AC";
		private const string IXLELIN_EDITION                = "MIN";

		/// <summary>
		/// A single instance reused by OnRetrieve and OnUserDef. Data entries written during a
		/// LOOKUP stay on this object for later calls on the same instance.
		/// </summary>
		private	XEventArgs			_XEventArgs			 = new XEventArgs();
		private	UID02181AM			_UID02181AM		     = new UID02181AM();
		private WebLookup			objWebLookup		 = new WebLookup();
		private WebOption			objWebOption		 = new WebOption();
		private WebCellsPanel		oWebWxfPanel		 = new WebCellsPanel();
		private ZZCaptions			_Captions			 = new ZZCaptions();
		private	UID02181AV			_UID02181AV			 = new UID02181AV();

		public override void OnRetrieve(string cDefined_Code)
		{
			// Set before any branching, so the model sees the code on every path, including the
			// "NEXT" code sent from OnDelete.
			_XEventArgs.UDEF_CODE	= cDefined_Code;
			// This is the view's own entity, not a copy made here. PICKUP and ACTIVETAB write the
			// key fields into it before Retrieves reads it.
			UID02181AE entity = _UID02181AV.Entity;
			if (cDefined_Code=="LOOKUP")
			{
				// There are three lookup modes. An empty option searches RELY_CODE. A specific
				// option searches that one column. "ZZLOOKUP_ANY_COLUMN" searches a fixed column
				// list. Each mode saves the lookup text and column into ZZPanels under "UID02181A"
				// so that ACTIVETAB can restore them.
				if (_UID02181AV.ZZWebOption!="")
				{
					if (_UID02181AV.ZZWebOption!="ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"]		  = _UID02181AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02181AV.ZZWebOption;
						_UID02181AV.ZZPanels["UID02181A","lookup"] = _UID02181AV.ZZLookup;
						_UID02181AV.ZZPanels["UID02181A","column"] = _UID02181AV.ZZWebOption;
					}
					else
					{
						// Builds
						// ";ZURELATM.RELY_CODE;ZURELATM.UID_CODE;ZURELATM.TABLE_NAME;ZURELATM.COLUMN_NAME;ZURELATM.LNK_TABLE_NAME;ZURELATM.LNK_COLUMN_NAME",
						// which starts with a ';'. ORDINAL is not in the list. The panel stores
						// the marker "ZZLOOKUP_ANY_COLUMN" instead of this list.
						string columns = "";
						columns = columns + ';' + "ZURELATM.RELY_CODE"; 
						columns = columns + ';' + "ZURELATM.UID_CODE"; 
						columns = columns + ';' + "ZURELATM.TABLE_NAME"; 
						columns = columns + ';' + "ZURELATM.COLUMN_NAME"; 
						columns = columns + ';' + "ZURELATM.LNK_TABLE_NAME"; 
						columns = columns + ';' + "ZURELATM.LNK_COLUMN_NAME"; 
						_XEventArgs.Data["LOOKUP_DATA"]		  = _UID02181AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = columns;
						_UID02181AV.ZZPanels["UID02181A","lookup"] = _UID02181AV.ZZLookup;
						_UID02181AV.ZZPanels["UID02181A","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"]		  = _UID02181AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "RELY_CODE";
					_UID02181AV.ZZPanels["UID02181A","lookup"] = _UID02181AV.ZZLookup;
					_UID02181AV.ZZPanels["UID02181A","column"] = "RELY_CODE";
				}
			}
			else if (cDefined_Code=="PICKUP")
			{
		        // ZZEventOpts is split on '|' into pairs, split on '=' into key and value, and
		        // base64-decoded. This matches the layout of PK_DATA, so a picked row's key string
		        // can be read back into RELY_CODE and UID_CODE.
		        Spliter objOption             = new Spliter(_UID02181AV.ZZEventOpts);
		        objOption.Separator			  = '|';
		        objOption.Separatorb		  = '=';
		        objOption.DecodeBase64        = true;
		        objOption.Split();
				entity.RELY_CODE = objOption["RELY_CODE"];
				entity.UID_CODE = objOption["UID_CODE"];
			}
			else if (cDefined_Code=="ACTIVETAB")
			{
				// Restores the lookup text, column and stage saved in ZZPanels, then reloads the
				// current key from the "XRELY_CODE" and "XUID_CODE" panel entries.
				_UID02181AV.ZZLookup				     = _UID02181AV.ZZPanels["UID02181A","lookup"];
				_UID02181AV.ZZWebOption					 = _UID02181AV.ZZPanels["UID02181A","column"];
				_UID02181AV.ZZEventStage			     = _UID02181AV.ZZPanels["UID02181A","stage"];

				oWebWxfPanel.VIEW_STATUS = _UID02181AV.ZZPanels.getVContexts("UID02181A","view_status");
				entity.RELY_CODE	  = _UID02181AV.ZZPanels["UID02181A","XRELY_CODE"]; 
				entity.UID_CODE	  = _UID02181AV.ZZPanels["UID02181A","XUID_CODE"]; 
			}

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
			// Retrieves returns a separate entity. The view adopts it only when DATA_STATUS_CODE
			// is "Verified". A new entity starts as "Unproven", so any other status leaves the
			// previous entity on screen.
			UID02181AE entityObject = _UID02181AM.Retrieves(_XEventArgs,entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + entityObject.DATA_STATUS_CODE);
			foreach (LogisticException le in entityObject.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + entityObject.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME,entityObject.RELY_CODE);
			ZZTrace.Debug(ZFILE_NAME,entityObject.UID_CODE);

			if (cDefined_Code=="LOOKUP")
			{
				if (entityObject.DATA_STATUS_CODE == "Verified")
				{
					_UID02181AV.Entity					  = entityObject;
					_UID02181AV.ZZVIEW_STATUS_CODE		  = _UID02181AV.ZZEventStatus;
					_UID02181AV.ZZVIEW_STAGEU_CODE		  = _UID02181AV.ZZEventStage;
				}
			}
			else
			{
				if (entityObject.DATA_STATUS_CODE == "Verified")
				{
					_UID02181AV.Entity					  = entityObject;
					_UID02181AV.ZZVIEW_STATUS_CODE		  = _UID02181AV.ZZEventStatus;
					_UID02181AV.ZZVIEW_STAGEU_CODE		  = _UID02181AV.ZZEventStage;
				}
			}
			// Assigned whatever the status, so retrieve errors always reach the view.
			_UID02181AV.Exceptions					  = entityObject.Exceptions;
		}

		public override void OnDefault()
		{
			// The default values are committed and shown only when the model reports no
			// exceptions. Otherwise the view keeps its entity and displays the errors.
			UID02181AE entityObject = _UID02181AM.Default(_UID02181AV.Entity);
			if (entityObject.Exceptions.Count == 0)
			{
				// Trans is the context opened in Process. Committing here, before Process ends,
				// makes the change permanent before the view is updated.
				Trans.Commit();
				_UID02181AV.Entity						  = entityObject;
				_UID02181AV.ZZVIEW_STATUS_CODE			  = _UID02181AV.ZZEventStatus;
				_UID02181AV.ZZVIEW_STAGEU_CODE			  = _UID02181AV.ZZEventStage;
			}
			_UID02181AV.Exceptions						  = entityObject.Exceptions;
		}

		public override void OnUpdate()
		{
			// Same accept rule as OnDefault: with zero exceptions the update is committed and the
			// returned entity replaces the view's entity.
			UID02181AE	entityObject = _UID02181AM.Update(_UID02181AV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + entityObject.DATA_STATUS_CODE);
			foreach (LogisticException le in entityObject.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + entityObject.Exceptions.Count);

			if (entityObject.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02181AV.Entity						  = entityObject;
				_UID02181AV.ZZVIEW_STATUS_CODE			  = _UID02181AV.ZZEventStatus;
				_UID02181AV.ZZVIEW_STAGEU_CODE			  = _UID02181AV.ZZEventStage;
			}
			_UID02181AV.Exceptions						  = entityObject.Exceptions;
		}

		public override void OnAddNew()
		{
			// Insert follows the same pattern: log the result, then commit and adopt it only when
			// the exception list is empty.
			UID02181AE entityObject = _UID02181AM.AddNew(_UID02181AV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + entityObject.DATA_STATUS_CODE);
			foreach (LogisticException le in entityObject.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + entityObject.Exceptions.Count);
			if (entityObject.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02181AV.Entity						  = entityObject;
				_UID02181AV.ZZVIEW_STATUS_CODE			  = _UID02181AV.ZZEventStatus;
				_UID02181AV.ZZVIEW_STAGEU_CODE			  = _UID02181AV.ZZEventStage;
			}
			_UID02181AV.Exceptions						  = entityObject.Exceptions;
		}

		public override void OnDelete()
		{
			// After a committed delete, the view's entity still holds the deleted key.
			// OnRetrieve("NEXT") passes that key to the model to load another row.
			UID02181AE entityObject = _UID02181AM.Delete(_UID02181AV.Entity);
			if (entityObject.Exceptions.Count == 0)
			{
				Trans.Commit();
				OnRetrieve("NEXT");
				_UID02181AV.ZZVIEW_STATUS_CODE			  = _UID02181AV.ZZEventStatus;
				_UID02181AV.ZZVIEW_STAGEU_CODE			  = _UID02181AV.ZZEventStage;
			}
			// Replaces the exception list that OnRetrieve stored, so only the delete's exceptions
			// are shown.
			_UID02181AV.Exceptions						  = entityObject.Exceptions;
		}

		public override void OnUserDef(string cAction_Code,string cDefined_Code)
		{
			// Passes the action code, the defined code, the current view status and the sender
			// name "UID02181A" to the model. On success the entity, status and stage are adopted.
			// This handler calls no Trans.Commit.
			_XEventArgs.UDEF_CODE					  = cDefined_Code;
			_XEventArgs.Events						  = cAction_Code;
			_XEventArgs.STATUS_CODE					  = _UID02181AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender						  = "UID02181A";
            UID02181AE entityObject = _UID02181AM.UserDefine(_XEventArgs,_UID02181AV.Entity);
			if (entityObject.Exceptions.Count == 0)
			{
				_UID02181AV.Entity						  = entityObject;
				_UID02181AV.ZZVIEW_STATUS_CODE			  = _UID02181AV.ZZEventStatus;
				_UID02181AV.ZZVIEW_STAGEU_CODE			  = _UID02181AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);
			}
			_UID02181AV.Exceptions					  = entityObject.Exceptions;
		}

		public override void Process()
		{
			try
			{
				// A new writable context is opened for each Process call, using the DbName set in
				// OnInit. The model gets it, along with ZZLiveBlock, before Initialize, so that
				// initialization runs against this context.
				Trans						= new StreamContext(DbName);
				Trans.Writeable				= true;
				_UID02181AM.Trans			= Trans;
	            _UID02181AM.ZZLiveBlock     = _UID02181AV.ZZLiveBlock;
	            _UID02181AM.Initialize();
				// The base class runs inside this try block, so exceptions thrown by the event
				// handlers land in the catch blocks below.
				base.Process();
				ZZTrace.Debug(ZFILE_NAME,"Process");
			}
			catch (LogisticException le)
			{
				// A LogisticException is added to the view's list unchanged and the transaction is
				// rolled back. A failed rollback is logged but not rethrown.
				_UID02181AV.Exceptions.Add(le);
				ZZTrace.Error(ZFILE_NAME,le);
				try
				{
					Trans.RollBack();
				}
				catch (Exception exErr)
				{
					ZZTrace.Error(ZFILE_NAME,exErr);
				}
			}
			catch (Exception ue)
			{
				// Any other exception is wrapped as a LogisticException named "UID02181A" carrying
				// the original message, so the view shows it like a business error. Errors from
				// the rollback are ignored.
				_UID02181AV.Exceptions.Add(new LogisticException("UID02181A", ue.Message));
				ZZTrace.Error(ZFILE_NAME,ue);
				try
				{
					Trans.RollBack();
				}
				catch
				{
					// do nothing!
				}
			}
			finally
			{
				// The context is closed on every outcome, including after a commit or a rollback.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME,"Finally");
			}
		}
		public override void OnInit(HttpContext objHttpContext)
		{
			// The view must be initialized from the HTTP context first, because DbName, the event
			// arguments, the status and the logon id are all read from it afterward.
			_UID02181AV.OnInit(objHttpContext);
			DbName					= _UID02181AV.DbName;
			ZZEventArgs             = _UID02181AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE      = _UID02181AV.ZZVIEW_STATUS_CODE;
            _UID02181AM.ZZLOGON_ID  = _UID02181AV.ZZLOGON_ID;
			_UID02181AV.setValue();
		}
		public override void Render(HtmlTextWriter objTextWriter)
		{
			// Moves the view's state into its controls before writing the HTML.
			_UID02181AV.getValue();
			_UID02181AV.Render(objTextWriter);
		}
	}
	/// <summary>
	/// Type : Dot.StreamObject.EntityObject 
	/// <br/>
	/// Related Tables : ZURELATM
	/// </summary>
   public class UID02181AE : EntityObject
	{
		/// <summary>
		/// Maps this property to the ZURELATM column of the same name. The other mapped properties
		/// follow the same pattern.
		/// </summary>
		[AttributeMapping(TableName="ZURELATM",ColumnName="RELY_CODE")]
		public string RELY_CODE
		{
			get {return _RELY_CODE;}
			set {_RELY_CODE = value;}
		}
		[AttributeMapping(TableName="ZURELATM",ColumnName="UID_CODE")]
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
		/// A new list is created for each entity. The handlers test its Count to decide whether to
		/// commit and adopt the result.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public  string DATA_STATUS_CODE
		{
			get {return _DATA_STATUS_CODE;}
			set {_DATA_STATUS_CODE = value;}
		}
		public  string DATA_ATVT_CODE
		{
			get {return _DATA_ATVT_CODE;}
			set {_DATA_ATVT_CODE = value;}
		}
		public  string ATVT_CODE
		{
			get {return _ATVT_CODE;}
			set {_ATVT_CODE = value;}
		}
		public  string P_DATA
		{
			get {return _P_DATA;}
			set {_P_DATA = value;}
		}
		public  Wxf Wxf
		{
			get {return _Wxf;}
			set {_Wxf = value;}
		}
			/// <summary>
			/// Encodes each pair separately, for example RELY_CODE "R1" and UID_CODE "U1" become
			/// Base64("RELY_CODE=R1") + "|" + Base64("UID_CODE=U1"). Because '|' never appears in
			/// base64 output, the separator cannot collide with the encoded key values.
			/// </summary>
			public string PK_DATA
			{
				get 
				{
					return ZZGeneral.Base64Encoder("RELY_CODE=" + RELY_CODE)
					  + "|"
					  + ZZGeneral.Base64Encoder("UID_CODE=" + UID_CODE)
					  ;
				}
			}
		public string USECURITY_CODE1
		{
			get {return _USECURITY_CODE1;}
			set {_USECURITY_CODE1 = value;}
		}
		public string USECURITY_CODE2
		{
			get {return _USECURITY_CODE2;}
			set {_USECURITY_CODE2 = value;}
		}
		public string USECURITY_CODE3
		{
			get {return _USECURITY_CODE3;}
			set {_USECURITY_CODE3 = value;}
		}
		public string USECURITY_CODE4
		{
			get {return _USECURITY_CODE4;}
			set {_USECURITY_CODE4 = value;}
		}
		public string USECURITY_CODE5
		{
			get {return _USECURITY_CODE5;}
			set {_USECURITY_CODE5 = value;}
		}
		public string USECURITY_CODE6
		{
			get {return _USECURITY_CODE6;}
			set {_USECURITY_CODE6 = value;}
		}
		public int USECURITY_RIGHT
		{
			get {return _USECURITY_RIGHT;}
			set {_USECURITY_RIGHT = value;}
		}
		public string UZADD_DATE
		{
			get {return _UZADD_DATE;}
			set {_UZADD_DATE = value;}
		}
		public string UZADD_USER
		{
			get {return _UZADD_USER;}
			set {_UZADD_USER = value;}
		}
		public string UZCHG_DATE
		{
			get {return _UZCHG_DATE;}
			set {_UZCHG_DATE = value;}
		}
		public string UZCHG_USER
		{
			get {return _UZCHG_USER;}
			set {_UZCHG_USER = value;}
		}
		
		private string		_RELY_CODE					= ""; 
		private string		_UID_CODE					= ""; 
		private string		_TABLE_NAME					= ""; 
		private string		_COLUMN_NAME				= ""; 
		private int			_ORDINAL					= 0; 
		private string		_LNK_TABLE_NAME				= ""; 
		private string		_LNK_COLUMN_NAME			= ""; 


		private  string		_DATA_ATVT_CODE				= ""; 
		/// <summary>
		/// This starting value is not "Verified", so OnRetrieve will not adopt an entity unless the
		/// model changes its status.
		/// </summary>
		private  string		_DATA_STATUS_CODE			= "Unproven"; 
		private  string		_ATVT_CODE					= ""; 
		private  string		_P_DATA						= ""; 
		private  Wxf		_Wxf						= new Wxf(); 
		private  string		_USECURITY_CODE1			= ""; 
		private  string		_USECURITY_CODE2			= "";
		private  string		_USECURITY_CODE3			= "";
		private  string		_USECURITY_CODE4			= ""; 
		private  string		_USECURITY_CODE5			= ""; 
		private  string		_USECURITY_CODE6			= "";
		private  int		_USECURITY_RIGHT			= 50; 
		private  string		_UZADD_DATE					= ""; 
		private  string		_UZADD_USER					= ""; 
		private  string		_UZCHG_DATE					= ""; 
		private  string		_UZCHG_USER					= ""; 
	}
}
