/*
 * Writes the whole HTML page of a screen as a single form that posts back to itself, and loads the
 * posted values back into its parts. The Add methods attach the panels, lookup, form, grid panel
 * and toolbar. OnInit copies request values into the form controls, the lookup with its option
 * list, and the panels. Render writes the title and status tab, the error list, the toolbar, the
 * lookup, the form and auth tables and the grid. It then adds hidden fields for each WindowsStatus
 * key no control wrote, plus the fixed event fields that the client script fills before
 * submitting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Utils;
using Dot.StreamObject.Utils.Xml;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The page of a screen: one form posted to itself
	/// </summary>
	public class Window
	{
		/// <summary>
		/// ZZSubmit fills ZZEventArgs, ZZEventStatus and ZZEventOpts and posts the form; DEFAULT
		/// first blanks every element of class zz and unchecks checkboxes. RefreshData submits a +
		/// ':' + u, with the status in the ZZVIEW_STATUS_CODE field, only when the field differs
		/// from its loaded value. ZZPage stores a page number and submits ACTIVETAB.
		/// </summary>
		private const string Script = "function ZZSubmit(a,s,o){var f=document.forms[0];"
			+ "if(a=='DEFAULT')for(var i=0;i<f.elements.length;i++){var e=f.elements[i];if(e.className=='zz'){if(e.type=='checkbox')e.checked=false;else e.value='';}}"
			+ "f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o||'';f.submit();}\n"
			+ "function RefreshData(u,a,n){var f=document.forms[0],e=f[n];if(e.value!=e.defaultValue)ZZSubmit(a+':'+u,f.ZZVIEW_STATUS_CODE.value);}\n"
			+ "function ZZPage(n,p){document.forms[0][n].value=p;ZZSubmit('ACTIVETAB','VIEW');}";
		private const string Style = "body{font-family:sans-serif;font-size:14px}.tabs a{font-weight:bold}.err{color:#b00}"
			+ "th{text-align:left;font-weight:normal;padding-right:8px}input[readonly]{background:#eee}"
			+ ".grid{border-collapse:collapse;margin-top:8px}.grid td,.grid th{border:1px solid #ccc;padding:2px 6px}.grid th{background:#ddd}"
			+ ".grid tr[onclick]{cursor:pointer}.grid .sel{background:#ffd}.bar,.lookup{margin:6px 0}";

		/// <summary>
		/// _Panels, _XForm and _ToolBar start empty, so OnInit and Render work when their Add
		/// method is never called. _WebLookup and _WxfPanel stay null until added and are checked
		/// before use.
		/// </summary>
		private WebPanels _Panels = new WebPanels();
		private StreamContext _Trans;
		private string _ZZLiveBlock = "";
		private string _LOGON_LANG = "";
		private WebLookup _WebLookup;
		private XForm _XForm = new XForm();
		private WebCellsPanel _WxfPanel;
		private WebBTNS _ToolBar = new WebBTNS();
		private string _DbName = "";
		private string _VIEW_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private XStatus _WindowsStatus = new XStatus();
		private string _UID_CODE = "";
		private string _Template = "";
		private List<LogisticException> _Exceptions = new List<LogisticException>();

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public string ZZLiveBlock {
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

		public string LOGON_LANG {
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public string VIEW_STATUS_CODE {
			get { return _VIEW_STATUS_CODE; }
			set { _VIEW_STATUS_CODE = value; }
		}

		public string VIEW_STAGEU_CODE {
			get { return _VIEW_STAGEU_CODE; }
			set { _VIEW_STAGEU_CODE = value; }
		}

		public XStatus WindowsStatus {
			get { return _WindowsStatus; }
			set { _WindowsStatus = value; }
		}

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public string Template {
			get { return _Template; }
			set { _Template = value; }
		}

		public List<LogisticException> Exceptions {
			get { return _Exceptions; }
			set { _Exceptions = value; }
		}

		public void AddPanels(WebPanels panels)
		{
			_Panels = panels;
		}

		public void AddLookUp(WebLookup lookup)
		{
			_WebLookup = lookup;
		}

		public void AddWebForm(XForm form)
		{
			_XForm = form;
		}

		public void AddWxfPanel(WebCellsPanel panel)
		{
			_WxfPanel = panel;
		}

		public void AddToolBar(WebBTNS toolbar)
		{
			_ToolBar = toolbar;
		}

		// Loads the posted values into the controls, the lookup and the panels
		public void OnInit(HttpContext objHttpContext)
		{
			HttpRequest request = objHttpContext.Request;
			// Every control's Text is replaced, so a field absent from the post sets Text to null.
			foreach (AComponent control in _XForm.Objects) {
				control.Text = request[control.Name];
			}
			if (_WebLookup != null) {
				_WebLookup.Text = request[_WebLookup.Name];
				_WebLookup.XWebOption.Text = request[_WebLookup.XWebOption.Name];
			}
			// The panels' state travels in the hidden ZZPanels field, which Render writes from
			// _Panels.Encode().
			_Panels.Load(request["ZZPanels"] ?? "");
		}

		public void Render(HtmlTextWriter writer)
		{
			// An empty status code shows as VIEW; this status decides which buttons and controls
			// render.
			string status = _VIEW_STATUS_CODE == "" ? "VIEW" : _VIEW_STATUS_CODE;
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = _DbName;
			captions.LoadCaption();
			string title = HttpUtility.HtmlEncode(captions.Caption(_UID_CODE, _UID_CODE));
			writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title><style>" + Style + "</style><script>" + Script
				+ "</script></head><body><form method=\"post\"><div class=\"tabs\"><a href=\"javascript:ZZSubmit('ACTIVETAB','VIEW')\">" + title + "</a> "
				+ HttpUtility.HtmlEncode(captions.Caption(_UID_CODE, status)) + "</div><div class=\"err\">");
			foreach (LogisticException le in _Exceptions) {
				// Caption returns the label itself when no caption exists, so a result equal to
				// "lbl_" + Name means none and the raw Name is shown. Refx is appended only when
				// set and different from Logistic.
				string name = captions.Caption(_UID_CODE, "lbl_" + le.Name);
				writer.Write("<p>" + HttpUtility.HtmlEncode((name == "lbl_" + le.Name ? le.Name : name) + ": " + captions.Caption(_UID_CODE, le.Logistic)
					+ (le.Refx != "" && le.Refx != le.Logistic ? " " + le.Refx : "")) + "</p>");
			}
			writer.Write("</div><div class=\"bar\">");
			_ToolBar.Render(writer, status);
			writer.Write("</div>");
			// names collects every field already written, so the WindowsStatus loop below never
			// writes a second input with the same name.
			List<string> names = new List<string> { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "IsPostBack", "ZZPanels" };
			if (_WebLookup != null) {
				writer.Write("<div class=\"lookup\">");
				_WebLookup.XWebOption.Render(writer, status, _Trans);
				writer.Write(" <input type=\"text\"" + AComponent.Attr("name", _WebLookup.Name) + AComponent.Attr("value", _WebLookup.Text) + "> <input type=\"button\""
					+ AComponent.Attr("value", captions.Caption(_UID_CODE, "lbl_LOOKUP")) + " onclick=\"ZZSubmit('LOOKUP','VIEW')\"></div>");
				names.Add(_WebLookup.Name);
				names.Add(_WebLookup.XWebOption.Name);
			}
			Layout(writer, "form", _XForm.Objects, status, names);
			Layout(writer, "auth", _XForm.AuthObjects, status, names);
			// The grid renders only when attached and IsRender is set; only then is its page field
			// added to names.
			if (_WxfPanel != null && _WxfPanel.IsRender) {
				_WxfPanel.Render(writer, captions);
				names.Add(_WxfPanel.Name + "_PAGE");
			}
			// The remaining status values are carried across posts as hidden fields.
			foreach (string key in _WindowsStatus.Keys) {
				if (!names.Contains(key)) {
					Hidden(writer, key, _WindowsStatus[key]);
				}
			}
			// The event fields are written empty so ZZSubmit sets them afresh; IsPostBack 1 marks
			// the next request as a post back.
			Hidden(writer, "ZZEventArgs", "");
			Hidden(writer, "ZZEventOpts", "");
			Hidden(writer, "ZZEventStatus", "");
			Hidden(writer, "IsPostBack", "1");
			Hidden(writer, "ZZPanels", _Panels.Encode());
			writer.Write("</form></body></html>");
		}

		// The controls by Index, a row for each NEW_LINE; hidden ones after the table
		private void Layout(HtmlTextWriter writer, string css, List<AComponent> controls, string status, List<string> names)
		{
			writer.Write("<table class=\"" + css + "\"><tr>");
			List<AComponent> hidden = new List<AComponent>();
			bool first = true;
			// Controls are ordered by Index, and every name, hidden or not, goes into names.
			foreach (AComponent control in controls.OrderBy(c => c.Index)) {
				names.Add(control.Name);
				if (control.Hidden) {
					hidden.Add(control);
					continue;
				}
				// NEW_LINE starts a new row, except for the first shown control, so no empty
				// leading row appears.
				if (control.NEW_LINE && !first) {
					writer.Write("</tr><tr>");
				}
				first = false;
				// Each control takes a caption cell plus a value cell spanning COLSPAN * 2 - 1
				// columns, so COLSPAN 2 spans 3 cells and the pair fills 4; Compulsory adds " *".
				writer.Write("<th>" + HttpUtility.HtmlEncode(control.Caption) + (control.Compulsory ? " *" : "") + "</th><td" + AComponent.Attr("colspan", control.COLSPAN * 2 - 1) + ">");
				control.Render(writer, status, _Trans);
				writer.Write("</td>");
			}
			writer.Write("</tr></table>");
			// Hidden controls render after the table, so they take no cell.
			foreach (AComponent control in hidden) {
				control.Render(writer, status, _Trans);
			}
		}

		private static void Hidden(HtmlTextWriter writer, string name, string value)
		{
			writer.Write("<input type=\"hidden\"" + AComponent.Attr("name", name) + AComponent.Attr("value", value) + ">");
		}
	}
}
