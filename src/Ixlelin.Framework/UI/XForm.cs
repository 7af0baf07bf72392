/*
 * Holds a screen's form controls in two lists, ordinary and auth, which Window lays out as
 * separate tables. It also defines the lookup box and its column selector. AddXDepend wires
 * refresh calls onto controls named as dependency fields. WebOption renders its value and caption
 * pairs either as a select with the posted Text preselected or as one hidden field.
 */
using System.Collections.Generic;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The controls of a screen, laid out by Index, and the captions shown to those with the right
	/// </summary>
	public class XForm
	{
		private string _UID_CODE = "";
		private string _DbName = "";
		private List<AComponent> _Objects = new List<AComponent>();
		private List<AComponent> _AuthObjects = new List<AComponent>();

		public string UID_CODE {
			get { return _UID_CODE; }
			set { _UID_CODE = value; }
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public List<AComponent> Objects {
			get { return _Objects; }
		}

		public List<AComponent> AuthObjects {
			get { return _AuthObjects; }
		}

		public void AddObject(AComponent control)
		{
			_Objects.Add(control);
		}

		public void AuthObject(AComponent control)
		{
			_AuthObjects.Add(control);
		}

		// A change of FIELD_NAME refreshes the form
		public void AddXDepend(List<VContexts> depends)
		{
			// For each dependency row, every control whose Name equals FIELD_NAME gets a
			// RefreshData call appended to OnBlurEvents. On blur this submits XDEPEND:DEPEND_NAME
			// if the value changed; several rows for one field append several calls.
			foreach (VContexts depend in depends) {
				foreach (AComponent control in _Objects) {
					if (control.Name == depend["FIELD_NAME"]) {
						control.OnBlurEvents += "RefreshData('" + depend["DEPEND_NAME"] + "','XDEPEND','" + control.Name + "');";
					}
				}
			}
		}
	}

	/// <summary>
	/// The lookup box: finds a record, filters the grid
	/// </summary>
	public class WebLookup : AComponent
	{
		private string _UGET_CODE = "";
		private string _DbName = "";
		private Dot.StreamObject.StreamContext _Trans;
		private WebOption _XWebOption = new WebOption();

		public WebLookup()
		{
			// Window reads and writes the lookup text under this name, e.g.
			// request["Txt_Quick_Data"].
			Name = "Txt_Quick_Data";
		}

		public string UGET_CODE {
			get { return _UGET_CODE; }
			set { _UGET_CODE = value; }
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public Dot.StreamObject.StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public WebOption XWebOption {
			get { return _XWebOption; }
			set { _XWebOption = value; }
		}
	}

	/// <summary>
	/// The columns the lookup can search: a select, or a hidden field holding the first option when HIDDEN
	/// </summary>
	public class WebOption : AComponent
	{
		private string _VIEW_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		/// <summary>
		/// Each option is a value and caption pair, kept in the order added.
		/// </summary>
		private List<string[]> _Options = new List<string[]>();

		public string VIEW_STATUS_CODE {
			get { return _VIEW_STATUS_CODE; }
			set { _VIEW_STATUS_CODE = value; }
		}

		public string VIEW_STAGEU_CODE {
			get { return _VIEW_STAGEU_CODE; }
			set { _VIEW_STAGEU_CODE = value; }
		}

		public void Add(string value, string caption)
		{
			_Options.Add(new string[] { value, caption });
		}

		public override void Render(System.Web.UI.HtmlTextWriter writer, string status, Dot.StreamObject.StreamContext trans)
		{
			if (Hidden) {
				// Hidden mode posts the first option's value, or "" when there are no options.
				writer.Write("<input type=\"hidden\"" + Attr("name", Name) + Attr("value", _Options.Count > 0 ? _Options[0][0] : "") + ">");
				return;
			}
			writer.Write("<select" + Attr("name", Name) + ">");
			foreach (string[] option in _Options) {
				// Only the option whose value equals Text is marked selected.
				writer.Write("<option" + Attr("value", option[0]) + (option[0] == Text ? " selected" : "") + ">" + System.Web.HttpUtility.HtmlEncode(option[1]) + "</option>");
			}
			writer.Write("</select>");
		}
	}
}
