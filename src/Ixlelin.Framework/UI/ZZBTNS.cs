/*
 * Loads toolbar buttons from ZZBTNS and renders them. Process queries each non-empty ";"-separated
 * BTNS_CODE with the BTN_CLASS_CODE, ordered by ORDINAL within a code. It leaves BTNS null rather
 * than empty when nothing matches. dbToolbar fixes the class to BASIC and wraps the result in a
 * WebBTNS with its DATA_STATUS_CODE. WebBTNS writes one input per button that passes the status
 * checks, each posting its EVENT_ARGS and EVENT_STATUS through ZZSubmit.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Atom;
using Dot.StreamObject.Utils.Xml;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// ZZBTNS: the buttons of the BTNS_CODE parts (";"-separated) and BTN_CLASS_CODE; BTNS is null when none
	/// </summary>
	public class ZZBTNS
	{
		private string _BTNS_CODE = "";
		private string _UID_CODE = "";
		private string _BTN_CLASS_CODE = "";
		private string _DATA_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private StreamContext _Trans;
		private List<VContexts> _BTNS;

		public string BTNS_CODE {
			get { return _BTNS_CODE; }
			set { _BTNS_CODE = value; }
		}

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public string BTN_CLASS_CODE {
			get { return _BTN_CLASS_CODE; }
			set { _BTN_CLASS_CODE = value; }
		}

		public string DATA_STATUS_CODE {
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}

		public string VIEW_STAGEU_CODE {
			get { return _VIEW_STAGEU_CODE; }
			set { _VIEW_STAGEU_CODE = value; }
		}

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public List<VContexts> BTNS {
			get { return _BTNS; }
		}

		public void Process()
		{
			_BTNS = new List<VContexts>();
			// Empty parts are skipped, so "A;;B;" runs two queries, and A's buttons come before
			// B's.
			foreach (string code in _BTNS_CODE.Split(';')) {
				if (code != "") {
					_BTNS.AddRange(_Trans.Query("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND BTN_CLASS_CODE = @p1 ORDER BY ORDINAL", code, _BTN_CLASS_CODE));
				}
			}
			// Callers must expect null here; WebBTNS.Render treats null as no buttons.
			if (_BTNS.Count == 0) {
				_BTNS = null;
			}
		}
	}

	/// <summary>
	/// The BASIC buttons of ZZBTNS
	/// </summary>
	public class dbToolbar : ZZBTNS
	{
		public dbToolbar()
		{
			BTN_CLASS_CODE = "BASIC";
		}

		public WebBTNS XWebBTNS {
			// A new WebBTNS is built on each read from BTNS as it stands, so Process must run
			// first for any buttons to show.
			get { return new WebBTNS(BTNS, DATA_STATUS_CODE); }
		}
	}

	/// <summary>
	/// A toolbar: a button shows when the view status is in its STATUS_CODE and, where it needs a record, the record is Verified
	/// </summary>
	public class WebBTNS
	{
		private List<VContexts> _BTNS;
		private string _DATA_STATUS_CODE = "";

		public WebBTNS()
		{
		}

		public WebBTNS(List<VContexts> btns, string dataStatus)
		{
			_BTNS = btns;
			_DATA_STATUS_CODE = dataStatus;
		}

		public void Render(HtmlTextWriter writer, string status)
		{
			foreach (VContexts btn in _BTNS ?? new List<VContexts>()) {
				// A button shows when Listed accepts the view status for its STATUS_CODE and its
				// DATA_STATUS_CODE is empty or equals the record's. An empty DATA_STATUS_CODE
				// shows whatever the record's status.
				if (AComponent.Listed(btn["STATUS_CODE"], status) && (btn["DATA_STATUS_CODE"] == "" || btn["DATA_STATUS_CODE"] == _DATA_STATUS_CODE)) {
					writer.Write("<input type=\"button\"" + AComponent.Attr("name", "Btn_" + btn["BTN_CODE"]) + AComponent.Attr("value", btn["BTN_NAME"])
						+ AComponent.Attr("onclick", "ZZSubmit('" + btn["EVENT_ARGS"] + "','" + btn["EVENT_STATUS"] + "')") + ">");
				}
			}
		}
	}

	/// <summary>
	/// The panels of a screen
	/// </summary>
	public class dbTab
	{
		private string _UID_CODE = "";
		private StreamContext _Trans;
		private WebPanels _Panels = new WebPanels();

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public WebPanels Panels {
			get { return _Panels; }
		}

		public void Create()
		{
			_Panels = new WebPanels();
		}
	}
}
