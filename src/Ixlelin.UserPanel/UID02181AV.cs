/*
 * Builds and renders one web screen that edits records with the fields RELY_CODE, UID_CODE,
 * TABLE_NAME, COLUMN_NAME, ORDINAL, LNK_TABLE_NAME and LNK_COLUMN_NAME, plus a paged grid of
 * records below the form. OnInit reads the request status, creates one StreamContext shared by
 * every helper, loads layout panels and captions, builds the fixed, custom and permission-gated
 * controls, and registers the form, lookup and grid with a Window. setValue copies control text
 * into the entity, and getValue copies the entity back into the controls and panel values. Render
 * builds the toolbar, applies any lookup filter to the grid, processes it and writes the window as
 * HTML. OnInit has to run before the other methods, because Trans, oXForm, the status store and
 * the window are only set up there.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Dot.StreamObject;
using Dot.StreamObject.Atom;
using Dot.StreamObject.Utils;
using Dot.StreamObject.Utils.Xml;
using Dot.Utils;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Ixlelin.Framework.UCM;
 
namespace Ixlelin.UserPanel
{
	/// <summary>
	/// View Object
	/// </summary>
	public class UID02181AV
	{
		/// <summary>
		/// Source tag passed to ZZTrace at the OnInit debug call and the Render lookup trace.
		/// </summary>
		private const string ZFILE_NAME = "UID02181AV";

		/// <summary>
		/// Handed to _WebCellsPanel.ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN"; 	// MIN OR DEV

        /// <summary>
        /// Handed to oWindow.Exceptions just before the window renders.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _ATVT_CODE = "";
        /// <summary>
        /// Screen code used as the key for captions, permission checks, layout loading, custom
        /// fields and dependencies; OnInit assigns it again before any of these run.
        /// </summary>
        private string UID_CODE   = "UID02181A";
        private string _DbName    = "";
        /// <summary>
        /// Backs DATA_STATUS_CODE; Render passes the entity's DATA_STATUS_CODE to the toolbars, not
        /// this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        /// <summary>
        /// These backing fields start empty and are overwritten in OnInit from the status store or
        /// the session block.
        /// </summary>
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE  = "";
        private string _ZZVIEW_STAGEU_CODE  = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs  = "";
        private string _ZZLOGON_ID   = "";

        #region  Declare

		/// <summary>
		/// Replaced in OnInit by the panels that dbTab loads; getValue and Render then write values
		/// into it under the "UID02181A" key.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
        private XEventArgs objXEventArgs = new XEventArgs();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Null until OnInit creates it, so no control can be added to the form before then.
        /// </summary>
        private XForm oXForm;
        /// <summary>
        /// Key-value status store filled from the HttpContext in OnInit; setValue reads
        /// "IsPostBack" from it, and Render writes the view codes back and hands it to the window.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private XConvert _Convert = new XConvert();
        /// <summary>
        /// The lookup text and the chosen option field are exposed as ZZLookup and ZZWebOption, and
        /// Render turns the pair into a grid filter.
        /// </summary>
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        private ZZCaptions _Captions = new ZZCaptions();
		private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

        /// <summary>
        /// Holds the record values that setValue and getValue move between the entity and the
        /// controls; it can be swapped through the Entity property.
        /// </summary>
        private UID02181AE _UID02181AEntity = new UID02181AE();

        /// <summary>
        /// Only RELY_CODE, UID_CODE and TABLE_NAME get a browser attached, in OnInit.
        /// </summary>
        private WebTextBox objZURELATM_RELY_CODE = new WebTextBox();
        private WebBrowser objZURELATM_RELY_CODEBrw = new WebBrowser();
        private WebTextBox objZURELATM_UID_CODE = new WebTextBox();
        private WebBrowser objZURELATM_UID_CODEBrw = new WebBrowser();
        private WebTextBox objZURELATM_TABLE_NAME = new WebTextBox();
        private WebBrowser objZURELATM_TABLE_NAMEBrw = new WebBrowser();
        private WebTextBox objZURELATM_COLUMN_NAME = new WebTextBox();
        private WebDigitBox objZURELATM_ORDINAL = new WebDigitBox();
        private WebTextBox objZURELATM_LNK_TABLE_NAME = new WebTextBox();
        private WebTextBox objZURELATM_LNK_COLUMN_NAME = new WebTextBox();

        /// <summary>
        /// These captions are placed on the form only when the SECURITY_CODE permission check in
        /// OnInit passes, but getValue fills their text in every case.
        /// </summary>
        private WebCaption objZURELATM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objZURELATM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objZURELATM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objZURELATM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objZURELATM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objZURELATM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objZURELATM_UZADD_DATE = new WebCaption();
        private WebCaption objZURELATM_UZADD_USER = new WebCaption();
        private WebCaption objZURELATM_UZCHG_DATE = new WebCaption();
        private WebCaption objZURELATM_UZCHG_USER = new WebCaption();
        private WebCaption objZURELATM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objZURELATM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Registered with status HIDDEN in OnInit.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objZURELATM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Collects every custom-field control that OnInit builds from the ZZCDF definitions.
        /// </summary>
        private List<AComponent> _ZZCDFControls = new List<AComponent>();
        /// <summary>
        /// Created in OnInit from DbName and assigned to every helper, toolbar and panel, so they
        /// all work through the same context.
        /// </summary>
        private StreamContext Trans;

		#endregion

        #region  SETTING VOBJ

        /// <summary>
        /// Copies form control text into the entity, converting through _Convert; ORDINAL goes
        /// through ToInt and the other fields through ToString.
        /// </summary>
        public void setValue()
        {
            _UID02181AEntity.RELY_CODE = _Convert.ToString(this.objZURELATM_RELY_CODE.Text);
            // On the first request the "IsPostBack" status is empty, so a non-empty request value
            // wins over the text box. For example, a first load with lnk_ZURELATM_RELY_CODE=ABC
            // sets RELY_CODE to ABC; on a postback the text box value is kept.
            if (this._STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZURELATM_RELY_CODE") != "")
                {
                    _UID02181AEntity.RELY_CODE = ZZGeneral.XRequest("lnk_ZURELATM_RELY_CODE");
                }
            }

            // Same first-request override as RELY_CODE, here using the lnk_ZURELATM_UID_CODE
            // request value.
            _UID02181AEntity.UID_CODE = _Convert.ToString(this.objZURELATM_UID_CODE.Text);
            if (this._STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZURELATM_UID_CODE") != "")
                {
                    _UID02181AEntity.UID_CODE = ZZGeneral.XRequest("lnk_ZURELATM_UID_CODE");
                }
            }

            // The remaining fields have no request override and always come from their controls.
            _UID02181AEntity.TABLE_NAME = _Convert.ToString(this.objZURELATM_TABLE_NAME.Text);

            _UID02181AEntity.COLUMN_NAME = _Convert.ToString(this.objZURELATM_COLUMN_NAME.Text);

            _UID02181AEntity.ORDINAL = _Convert.ToInt(this.objZURELATM_ORDINAL.Text);

            _UID02181AEntity.LNK_TABLE_NAME = _Convert.ToString(this.objZURELATM_LNK_TABLE_NAME.Text);

            _UID02181AEntity.LNK_COLUMN_NAME = _Convert.ToString(this.objZURELATM_LNK_COLUMN_NAME.Text);

        }

        /// <summary>
        /// Copies the entity back into the form, the reverse of setValue, and also stores the two
        /// key fields in the panel under XRELY_CODE and XUID_CODE.
        /// </summary>
        public void getValue()
        {
            objWebPanels["UID02181A", "XRELY_CODE"] = _Convert.ToString(_UID02181AEntity.RELY_CODE);
            objWebPanels["UID02181A", "XUID_CODE"] = _Convert.ToString(_UID02181AEntity.UID_CODE);

            objZURELATM_RELY_CODE.Text = _Convert.ToString(_UID02181AEntity.RELY_CODE);
            objZURELATM_UID_CODE.Text = _Convert.ToString(_UID02181AEntity.UID_CODE);
            objZURELATM_TABLE_NAME.Text = _Convert.ToString(_UID02181AEntity.TABLE_NAME);
            objZURELATM_COLUMN_NAME.Text = _Convert.ToString(_UID02181AEntity.COLUMN_NAME);
            objZURELATM_ORDINAL.Text = _Convert.ToString(_UID02181AEntity.ORDINAL);
            objZURELATM_LNK_TABLE_NAME.Text = _Convert.ToString(_UID02181AEntity.LNK_TABLE_NAME);
            objZURELATM_LNK_COLUMN_NAME.Text = _Convert.ToString(_UID02181AEntity.LNK_COLUMN_NAME);


            // The audit and security fields are assigned as they are, without _Convert; only
            // USECURITY_RIGHT is turned into a string with ToString.
            objZURELATM_USECURITY_CODE1.Text = _UID02181AEntity.USECURITY_CODE1;
            objZURELATM_USECURITY_CODE2.Text = _UID02181AEntity.USECURITY_CODE2;
            objZURELATM_USECURITY_CODE3.Text = _UID02181AEntity.USECURITY_CODE3;
            objZURELATM_USECURITY_CODE4.Text = _UID02181AEntity.USECURITY_CODE4;
            objZURELATM_USECURITY_CODE5.Text = _UID02181AEntity.USECURITY_CODE5;
            objZURELATM_USECURITY_CODE6.Text = _UID02181AEntity.USECURITY_CODE6;
            objZURELATM_USECURITY_RIGHT.Text = _UID02181AEntity.USECURITY_RIGHT.ToString();

            objZURELATM_UZADD_DATE.Text = _UID02181AEntity.UZADD_DATE;
            objZURELATM_UZADD_USER.Text = _UID02181AEntity.UZADD_USER;
            objZURELATM_UZCHG_DATE.Text = _UID02181AEntity.UZCHG_DATE;
            objZURELATM_UZCHG_USER.Text = _UID02181AEntity.UZCHG_USER;

        }

        #endregion

        #region  OnInit

		/// <summary>
		/// Sets up the whole screen in a fixed order: status, session values, context, layout,
		/// captions, lookup options, form controls, custom fields, gated fields, dependencies, grid
		/// panel, and finally the window's own OnInit.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
            UID_CODE = "UID02181A";
            // DbName has to be set before the StreamContext is created from it.
            DbName = ZZGeneral.DbName();

            // Has to run before the status reads that follow, because it is what fills the store
            // from the request.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
            // The same query code is given to the grid panel as USQL_CODE further down.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02181A";

            ZZEventOpts  = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock  = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG   = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage  = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs   = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // Every helper set up after this point receives this context through its Trans
            // property.
            Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---" +  ZZLiveBlock);
            //用户身份
            XLiveManagement XLiveManagement = XLiveManagement.getInstance();
            // Session values are looked up by the ZZLiveBlock key read from the status store just
            // above.
            XLiveManagement.DbName = DbName;
            
			// Used below as the user in the SECURITY_CODE permission check.
			ZZLOGON_ID = XLiveManagement[ZZLiveBlock].getValue("LOGON_ID");

            // The session language is used only when the request status gave none.
            if (LOGON_LANG == "")
            {
                LOGON_LANG = XLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            }

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            // A new ZZCaptions replaces the one from the field initializer; LoadCaption runs
            // before the first Caption lookup.
            _Captions = new ZZCaptions();
			_Captions.DbName = DbName;
            
            _DocsPermission.Trans  = Trans;

            //加载布局参数
            dbTab oDbTab    = new dbTab();
            oDbTab.UID_CODE = this.UID_CODE;
            oDbTab.Trans    = this.Trans;

            // Create has to run before Panels is read.
            oDbTab.Create();
            objWebPanels = oDbTab.Panels;

            // The window receives the layout panels together with the context, session block and
            // language.
            oWindow.AddPanels(objWebPanels);
			oWindow.Trans = this.Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

            ZZSetting ZZSetting = new ZZSetting();
            ZZSetting.Trans = this.Trans;
            
			_Captions.LoadCaption();

            //WebOption
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
	
            // The setting falls back to "YES" when it is not configured. When it is true, an
            // any-column option is added first and the option list's STATUS_CODE and
            // VIEW_STAGEU_CODE change to HIDDEN, overriding the VIEW value set above.
            bool XLOOKUP_ANY_COLUMN = ZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (XLOOKUP_ANY_COLUMN)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN") );
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }

			// Option keys are table.column names; Render uses the same six names, with ORDINAL
			// left out, when it expands the any-column filter.
			_WebOption.Add("ZURELATM.RELY_CODE", _Captions.Caption(UID_CODE, "lbl_RELY_CODE") );
			_WebOption.Add("ZURELATM.UID_CODE", _Captions.Caption(UID_CODE, "lbl_UID_CODE") );
			_WebOption.Add("ZURELATM.TABLE_NAME", _Captions.Caption(UID_CODE, "lbl_TABLE_NAME") );
			_WebOption.Add("ZURELATM.COLUMN_NAME", _Captions.Caption(UID_CODE, "lbl_COLUMN_NAME") );
			_WebOption.Add("ZURELATM.LNK_TABLE_NAME", _Captions.Caption(UID_CODE, "lbl_LNK_TABLE_NAME") );
			_WebOption.Add("ZURELATM.LNK_COLUMN_NAME", _Captions.Caption(UID_CODE, "lbl_LNK_COLUMN_NAME") );

			// The lookup wraps the option list and is registered with the window, so its text is
			// available for the filter built in Render.
			_WebLookup.UGET_CODE = "QDD02181A";
			_WebLookup.Trans = this.Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);

            XOption XOption = new XOption();
            XOption.UID_CODE = this.UID_CODE;
            XOption.Trans    = this.Trans;

			// Processed once all controls exist, and then attached to the form.
			XDepend XDepend = new XDepend();
			XDepend.UID_CODE = this.UID_CODE;
			XDepend.Trans = this.Trans;

            // Processed further down to produce the custom-field definitions.
            ZZCDF oZZCDF = new ZZCDF();
            oZZCDF.UID_CODE = this.UID_CODE;
            oZZCDF.Trans = this.Trans;

            oXForm = new XForm();
            oXForm.UID_CODE = this.UID_CODE;
            oXForm.DbName = DbName;

			// RELY_CODE
			objZURELATM_RELY_CODE.Name = "Txt_ZURELATM_RELY_CODE";
            objZURELATM_RELY_CODE.OnBlurEvents = "";
			objZURELATM_RELY_CODE.Length = 12;
			objZURELATM_RELY_CODE.Height = 0;
			objZURELATM_RELY_CODE.Decimal_Point = 0;
			objZURELATM_RELY_CODE.STATUS_CODE = "ADDNEW";
			objZURELATM_RELY_CODE.Compulsory = true; //CHAR, default NO
			objZURELATM_RELY_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_RELY_CODE");
			objZURELATM_RELY_CODE.COLSPAN = 1;
			objZURELATM_RELY_CODE.ROWSPAN = 1;
			objZURELATM_RELY_CODE.Index = 102000;
            objZURELATM_RELY_CODE.NEW_LINE = true;
            objZURELATM_RELY_CODE.NEW_CELL = true;
            objZURELATM_RELY_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_RELY_CODE);
            // The browser supplies a pick list, and the blur handler calls the client RefreshData
            // with the same UGET code and the control name.
            objZURELATM_RELY_CODE.Browser = objZURELATM_RELY_CODEBrw;
            objZURELATM_RELY_CODEBrw.UGET_CODE = "UID_CODE";
            objZURELATM_RELY_CODEBrw.Data_Viewer = "";
            objZURELATM_RELY_CODEBrw.ACTIVE_FIELD = "ZUPRGHDM.UID_CODE";
            objZURELATM_RELY_CODE.OnBlurEvents = "RefreshData('UID_CODE','XREF','Txt_ZURELATM_RELY_CODE');";
            objZURELATM_RELY_CODE.UGET_CODE = "UID_CODE";

			// UID_CODE
			objZURELATM_UID_CODE.Name = "Txt_ZURELATM_UID_CODE";
			objZURELATM_UID_CODE.OnBlurEvents = "";
			objZURELATM_UID_CODE.Length = 12;
			objZURELATM_UID_CODE.Height = 0;
			objZURELATM_UID_CODE.Decimal_Point = 0;
			objZURELATM_UID_CODE.STATUS_CODE = "ADDNEW";
			objZURELATM_UID_CODE.Compulsory = true; //CHAR, default NO
			objZURELATM_UID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UID_CODE");
			objZURELATM_UID_CODE.COLSPAN = 1;
			objZURELATM_UID_CODE.ROWSPAN = 1;
			objZURELATM_UID_CODE.Index = 103000;
            objZURELATM_UID_CODE.NEW_LINE = true;
            objZURELATM_UID_CODE.NEW_CELL = true;
            objZURELATM_UID_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_UID_CODE);
            objZURELATM_UID_CODE.Browser = objZURELATM_UID_CODEBrw;
            // Unlike RELY_CODE, this browser and its blur refresh use the code BXD20019A.
            objZURELATM_UID_CODEBrw.UGET_CODE = "BXD20019A";
            objZURELATM_UID_CODEBrw.Data_Viewer = "";
            objZURELATM_UID_CODEBrw.ACTIVE_FIELD = "ZUPRGHDM.UID_CODE";
            objZURELATM_UID_CODE.OnBlurEvents = "RefreshData('BXD20019A','XREF','Txt_ZURELATM_UID_CODE');";
            objZURELATM_UID_CODE.UGET_CODE = "BXD20019A";

			// TABLE_NAME
			objZURELATM_TABLE_NAME.Name = "Txt_ZURELATM_TABLE_NAME";
			objZURELATM_TABLE_NAME.OnBlurEvents = "";
			objZURELATM_TABLE_NAME.Length = 20;
			objZURELATM_TABLE_NAME.Height = 0;
			objZURELATM_TABLE_NAME.Decimal_Point = 0;
			objZURELATM_TABLE_NAME.STATUS_CODE = "ADDNEW";
			objZURELATM_TABLE_NAME.Compulsory = true; //CHAR, default NO
			objZURELATM_TABLE_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_TABLE_NAME");
			objZURELATM_TABLE_NAME.COLSPAN = 1;
			objZURELATM_TABLE_NAME.ROWSPAN = 1;
			objZURELATM_TABLE_NAME.Index = 104000;
            objZURELATM_TABLE_NAME.NEW_LINE = true;
            objZURELATM_TABLE_NAME.NEW_CELL = true;
            objZURELATM_TABLE_NAME.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_TABLE_NAME);
            objZURELATM_TABLE_NAME.Browser = objZURELATM_TABLE_NAMEBrw;
            // TABLE_NAME picks from ZUDATCDM.TABLE_NAME, while the two key fields above use
            // ZUPRGHDM.UID_CODE.
            objZURELATM_TABLE_NAMEBrw.UGET_CODE = "TABLE_NAME";
            objZURELATM_TABLE_NAMEBrw.Data_Viewer = "";
            objZURELATM_TABLE_NAMEBrw.ACTIVE_FIELD = "ZUDATCDM.TABLE_NAME";
            objZURELATM_TABLE_NAME.OnBlurEvents = "RefreshData('TABLE_NAME','XREF','Txt_ZURELATM_TABLE_NAME');";
            objZURELATM_TABLE_NAME.UGET_CODE = "TABLE_NAME";

			// COLUMN_NAME
			objZURELATM_COLUMN_NAME.Name = "Txt_ZURELATM_COLUMN_NAME";
			objZURELATM_COLUMN_NAME.OnBlurEvents = "";
			objZURELATM_COLUMN_NAME.Length = 20;
			objZURELATM_COLUMN_NAME.Height = 0;
			objZURELATM_COLUMN_NAME.Decimal_Point = 0;
			objZURELATM_COLUMN_NAME.STATUS_CODE = "ADDNEW";
			objZURELATM_COLUMN_NAME.Compulsory = true; //CHAR, default NO
			objZURELATM_COLUMN_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_COLUMN_NAME");
			objZURELATM_COLUMN_NAME.COLSPAN = 1;
			objZURELATM_COLUMN_NAME.ROWSPAN = 1;
			objZURELATM_COLUMN_NAME.Index = 105000;
            objZURELATM_COLUMN_NAME.NEW_LINE = true;
            objZURELATM_COLUMN_NAME.NEW_CELL = true;
            objZURELATM_COLUMN_NAME.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_COLUMN_NAME);

			// ORDINAL
			objZURELATM_ORDINAL.Name = "Txt_ZURELATM_ORDINAL";
			objZURELATM_ORDINAL.OnBlurEvents = "";
			objZURELATM_ORDINAL.Length = 10;
			objZURELATM_ORDINAL.Height = 0;
			objZURELATM_ORDINAL.Decimal_Point = 0;
			// ORDINAL is a digit box, is not compulsory, and setValue reads it back as an integer.
			objZURELATM_ORDINAL.STATUS_CODE = "ADDNEW,UPDATE";
			objZURELATM_ORDINAL.Compulsory = false; //INT, default NO
			objZURELATM_ORDINAL.Caption = _Captions.Caption(UID_CODE, "lbl_ORDINAL");
			objZURELATM_ORDINAL.COLSPAN = 1;
			objZURELATM_ORDINAL.ROWSPAN = 1;
			objZURELATM_ORDINAL.Index = 106000;
            objZURELATM_ORDINAL.NEW_LINE = true;
            objZURELATM_ORDINAL.NEW_CELL = true;
            objZURELATM_ORDINAL.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_ORDINAL);

			// LNK_TABLE_NAME
			objZURELATM_LNK_TABLE_NAME.Name = "Txt_ZURELATM_LNK_TABLE_NAME";
			objZURELATM_LNK_TABLE_NAME.OnBlurEvents = "";
			objZURELATM_LNK_TABLE_NAME.Length = 20;
			objZURELATM_LNK_TABLE_NAME.Height = 0;
			objZURELATM_LNK_TABLE_NAME.Decimal_Point = 0;
			objZURELATM_LNK_TABLE_NAME.STATUS_CODE = "ADDNEW,UPDATE";
			objZURELATM_LNK_TABLE_NAME.Compulsory = false; //CHAR, default NO
			objZURELATM_LNK_TABLE_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_LNK_TABLE_NAME");
			objZURELATM_LNK_TABLE_NAME.COLSPAN = 1;
			objZURELATM_LNK_TABLE_NAME.ROWSPAN = 1;
			objZURELATM_LNK_TABLE_NAME.Index = 107000;
            objZURELATM_LNK_TABLE_NAME.NEW_LINE = true;
            objZURELATM_LNK_TABLE_NAME.NEW_CELL = true;
            objZURELATM_LNK_TABLE_NAME.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_LNK_TABLE_NAME);

			// LNK_COLUMN_NAME
			objZURELATM_LNK_COLUMN_NAME.Name = "Txt_ZURELATM_LNK_COLUMN_NAME";
			objZURELATM_LNK_COLUMN_NAME.OnBlurEvents = "";
			objZURELATM_LNK_COLUMN_NAME.Length = 20;
			objZURELATM_LNK_COLUMN_NAME.Height = 0;
			objZURELATM_LNK_COLUMN_NAME.Decimal_Point = 0;
			objZURELATM_LNK_COLUMN_NAME.STATUS_CODE = "ADDNEW,UPDATE";
			objZURELATM_LNK_COLUMN_NAME.Compulsory = false; //CHAR, default NO
			objZURELATM_LNK_COLUMN_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_LNK_COLUMN_NAME");
			objZURELATM_LNK_COLUMN_NAME.COLSPAN = 1;
			objZURELATM_LNK_COLUMN_NAME.ROWSPAN = 1;
			objZURELATM_LNK_COLUMN_NAME.Index = 108000;
            objZURELATM_LNK_COLUMN_NAME.NEW_LINE = true;
            objZURELATM_LNK_COLUMN_NAME.NEW_CELL = true;
            objZURELATM_LNK_COLUMN_NAME.LINE_REVEAL = false;
			oXForm.AddObject(objZURELATM_LNK_COLUMN_NAME);

            //插入自定义字段控件
            oZZCDF.Process();
            AComponent ctrl;
            // Builds one control for each custom field according to CDF_TP_CODE: "D" gives a date
            // box, "L" a check box, "N" a float box, and any other value, including an empty one,
            // a text box.
            foreach (VContexts vc in oZZCDF.ZZCDFS)
            {
                if (vc.getValue("CDF_TP_CODE") == "D")
                {
                    ctrl = new WebDateBox();
                }
                else if (vc.getValue("CDF_TP_CODE") == "L")
                {
                    ctrl = new WebCheckBox();
                }
                else if (vc.getValue("CDF_TP_CODE") == "N")
                {
                    ctrl = new WebFloatBox();
                }
                else
                {
                    ctrl = new WebTextBox();
                }

                // For example, CDF_CODE "X1" produces the control name "Txt_CDF_X1".
                ctrl.Name = "Txt_CDF_" + vc.getValue("CDF_CODE");
                ctrl.Length = vc.getInteger("CDF_LENGTH");
                ctrl.Height = 1;
                ctrl.Decimal_Point = vc.getInteger("DECIMAL_POINT");
                ctrl.STATUS_CODE = vc.getValue("STATUS_CODE");
                // A field is compulsory exactly when its definition says the column is not
                // nullable.
                ctrl.Compulsory = !vc.getBoolean("COLUMN_NULLABLE");
                // The caption comes from the caption table when a LABEL_ID is given, and otherwise
                // from CDF_NAME01 as it is.
                if (vc.getValue("LABEL_ID") != "")
                {
                    ctrl.Caption = _Captions.Caption(UID_CODE, vc.getValue("LABEL_ID"));
                }
                else
                {
                    ctrl.Caption = vc.getValue("CDF_NAME01");
                }
                ctrl.COLSPAN = 1;
                ctrl.ROWSPAN = 1;
                // The index comes from the definition's ORDINAL, so a custom field lands among the
                // fixed fields according to where that number falls against 102000 to 108000.
                ctrl.Index = vc.getInteger("ORDINAL");
                ctrl.NEW_LINE = true;
                ctrl.NEW_CELL = true;
                ctrl.LINE_REVEAL = false;

                _ZZCDFControls.Add(ctrl);
                oXForm.AddObject(ctrl);
            }

            //判断用户是否有安全审批岗的权限、有才显示和授权字段
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                // NEW_LINE is set on codes 1, 3 and 5 and left untouched on 2, 4 and 6.
                this.objZURELATM_USECURITY_CODE1.NEW_LINE = true;
                objZURELATM_USECURITY_CODE1.Name = "Txt_ZURELATM_USECURITY_CODE1";
                objZURELATM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE1);

                objZURELATM_USECURITY_CODE2.Name = "Txt_ZURELATM_USECURITY_CODE2";
                objZURELATM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE2);

                this.objZURELATM_USECURITY_CODE3.NEW_LINE = true;
                objZURELATM_USECURITY_CODE3.Name = "Txt_ZURELATM_USECURITY_CODE3";
                objZURELATM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE3);

                objZURELATM_USECURITY_CODE4.Name = "Txt_ZURELATM_USECURITY_CODE4";
                objZURELATM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE4);

                this.objZURELATM_USECURITY_CODE5.NEW_LINE = true;
                objZURELATM_USECURITY_CODE5.Name = "Txt_ZURELATM_USECURITY_CODE5";
                objZURELATM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE5);

                objZURELATM_USECURITY_CODE6.Name = "Txt_ZURELATM_USECURITY_CODE6";
                objZURELATM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objZURELATM_USECURITY_CODE6);                
                //系统内置新增行 授权等级字段
                this.objZURELATM_USECURITY_RIGHT.NEW_LINE = true;
                objZURELATM_USECURITY_RIGHT.Name = "Txt_ZURELATM_USECURITY_RIGHT";
                objZURELATM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objZURELATM_USECURITY_RIGHT);

                //系统内置新增行 单据状态字段
                this.objZURELATM_USTAGE_CODE.NEW_LINE = false;
                objZURELATM_USTAGE_CODE.Name = "Txt_ZURELATM_USTAGE_CODE";
                objZURELATM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objZURELATM_USTAGE_CODE);

                this.objZURELATM_UZADD_DATE.NEW_LINE = true;
                objZURELATM_UZADD_DATE.Name = "Txt_ZURELATM_UZADD_DATE";
                objZURELATM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objZURELATM_UZADD_DATE);

                objZURELATM_UZADD_USER.Name = "Txt_ZURELATM_UZADD_USER";
                objZURELATM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objZURELATM_UZADD_USER);

                this.objZURELATM_UZCHG_DATE.NEW_LINE = true;
                objZURELATM_UZCHG_DATE.Name = "Txt_ZURELATM_UZCHG_DATE";
                objZURELATM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objZURELATM_UZCHG_DATE);

                objZURELATM_UZCHG_USER.Name = "Txt_ZURELATM_UZCHG_USER";
                objZURELATM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objZURELATM_UZCHG_USER);
            }

            // UXDIR_CODE
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

            //XUID_CODE
            objZURELATM_XUID_CODE.NEW_LINE = true;
            objZURELATM_XUID_CODE.Name = "Txt_ZURELATM_XUID_CODE";
            objZURELATM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objZURELATM_XUID_CODE.Text = "UID02181A";
            oXForm.AuthObject(objZURELATM_XUID_CODE);

			// Dependencies are processed only after all controls, custom ones included, have been
			// added to the form.
			XDepend.Process();
			oXForm.AddXDepend(XDepend.Depends);

			oWindow.AddWebForm(oXForm);

            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;

			// The grid lists records through query QID02181A, 15 rows per page, and starts in VIEW
			// status.
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = this.UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02181A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
            // Set after the panel's own OnInit has run.
            _WebCellsPanel.WxfLook_Up = true;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}

			oWindow.DbName = DbName;
			// Runs last, after the panels, lookup, form and grid have all been added.
			oWindow.OnInit(objHttpContext);

            
		}

		#endregion

		#region Render

		/// <summary>
		/// Builds the toolbar, pushes the view codes into the panels, status, window and grid,
		/// applies any lookup filter, processes the grid and writes the window.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{

			// The grid's VIEW_STATUS comes from its OnInit, which ran earlier.
			objWebPanels.setValue("UID02181A", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02181A", "stage"] = this.ZZVIEW_STAGEU_CODE;

            // The toolbar buttons depend on the entity's DATA_STATUS_CODE, so the entity has to be
            // loaded before Render.
            dbToolbar oDbToolbar = new dbToolbar();
            oDbToolbar.BTNS_CODE = "BASIC;";
            oDbToolbar.UID_CODE = this.UID_CODE;
            oDbToolbar.Trans = this.Trans;
            oDbToolbar.DATA_STATUS_CODE = _UID02181AEntity.DATA_STATUS_CODE;

            oDbToolbar.Process();
            objWebBTNS = oDbToolbar.XWebBTNS;

            // A second button set, of class FUNS, is processed with the same entity status.
            ZZBTNS oZZBTNS = new ZZBTNS();
            oZZBTNS.BTNS_CODE = "UID02181A_FUNS;Basic_VFS";
            oZZBTNS.UID_CODE = this.UID_CODE;
            oZZBTNS.BTN_CLASS_CODE = "FUNS";
            oZZBTNS.Trans = this.Trans;
            oZZBTNS.DATA_STATUS_CODE = _UID02181AEntity.DATA_STATUS_CODE;
            oZZBTNS.Process();
            if (oZZBTNS.BTNS != null)
            {
            }

            // A PRINT button set is processed using the current view stage as well.
            ZZBTNS oZPrintBTNS = new ZZBTNS();
            oZPrintBTNS.BTNS_CODE = "ADVANCE;UID02181A";
            oZPrintBTNS.UID_CODE = this.UID_CODE;
            oZPrintBTNS.BTN_CLASS_CODE = "PRINT";
            oZPrintBTNS.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            oZPrintBTNS.Trans = this.Trans;
            oZPrintBTNS.DATA_STATUS_CODE = _UID02181AEntity.DATA_STATUS_CODE;
            oZPrintBTNS.Process();
            if (oZPrintBTNS.BTNS != null)
            {
            }

            // The window gets the button set produced by dbToolbar.
            oWindow.AddToolBar(objWebBTNS);

            objZURELATM_USTAGE_CODE.Text = this.ZZVIEW_STAGEU_CODE;
            // Writing the view codes back to the status store lets the next request's OnInit read
            // them again.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = this.ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = this.ZZVIEW_STAGEU_CODE;

            oWindow.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            
			_WebCellsPanel.Trans = this.Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid receives the entity's primary key as its pointer value.
            _WebCellsPanel.Pointer_Value = _UID02181AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {

                // A filter is added only when both the option and the lookup text are non-empty.
                // Text containing ";" is taken as a field list, the any-column key expands to the
                // six fields, and anything else is treated as one field. For example,
                // "ZURELATM.TABLE_NAME" with "ABC" becomes AddXWhereClause("",
                // "ZURELATM.TABLE_NAME", "ABC").
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Builds ";ZURELATM.RELY_CODE;...;ZURELATM.LNK_COLUMN_NAME", starting with
                    // ";", in the same form a multi-field option text would have.
                    string XQFLD = "";
                    XQFLD += ";ZURELATM.RELY_CODE";
                    XQFLD += ";ZURELATM.UID_CODE";
                    XQFLD += ";ZURELATM.TABLE_NAME";
                    XQFLD += ";ZURELATM.COLUMN_NAME";
                    XQFLD += ";ZURELATM.LNK_TABLE_NAME";
                    XQFLD += ";ZURELATM.LNK_COLUMN_NAME";

                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", XQFLD, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }

            }
                       
			// Runs after the filter, pointer and view codes are in place so the page it loads
			// reflects them.
			_WebCellsPanel.Process();

			// The window receives the updated status store, the screen code, an empty template,
			// the context and the exception list before it renders.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = "UID02181A";
            oWindow.Template = "";

			oWindow.Trans = this.Trans;
            oWindow.Exceptions = this.Exceptions;
			oWindow.Render(objTextWriter);

		}

		#endregion

        #region  public


        /// <summary>
        /// Replace the entity before calling getValue, or read it after setValue.
        /// </summary>
        public UID02181AE Entity
        {   get { return _UID02181AEntity; }
            set { _UID02181AEntity = value; }
        }

        /// <summary>
        /// Lookup text that Render uses as the filter value.
        /// </summary>
        public string ZZLookup
        {
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }

        /// <summary>
        /// Option field, or field list, that Render uses to choose the filter columns.
        /// </summary>
        public string ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }

		/// <summary>
		/// OnInit replaces these panels with the ones dbTab loads, so a value set before OnInit
		/// does not survive it.
		/// </summary>
		public WebPanels ZZPanels
		{
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}

        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName().
        /// </summary>
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        /// <summary>
        /// OnInit overwrites this and the other status-backed properties below with values from the
        /// status store.
        /// </summary>
        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        /// <summary>
        /// OnInit fills this from the session block.
        /// </summary>
        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        public string ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }

        /// <summary>
        /// Render writes this and the stage code back into the status store, the window and the
        /// grid.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }

        public string ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }

        public string ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }

        public string ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }

        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }

        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

		#endregion

    }
}
