/*
 * Renders each window control as HTML. A control's STATUS_CODE lists the view statuses in which it
 * is editable, and Render writes an input that is read-only in any other status. Subclasses change
 * only the input type or extra attributes, except the checkbox, caption and text box, which write
 * their own markup. A WebTextBox with a Browser also writes a datalist holding the distinct values
 * of one table column, read through the StreamContext passed to Render.
 */
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// A control of a window: editable when the view status is listed in its STATUS_CODE, a hidden input when that is HIDDEN
	/// </summary>
	public class AComponent
	{
		private string _Name = "";
		private string _Text = "";
		private string _Caption = "";
		private string _OnBlurEvents = "";
		private string _STATUS_CODE = "";
		private int _Length = 0;
		private int _Height = 0;
		private int _Decimal_Point = 0;
		private bool _Compulsory = false;
		private int _COLSPAN = 1;
		private int _ROWSPAN = 1;
		private int _Index = 0;
		private bool _NEW_LINE = false;
		private bool _NEW_CELL = false;
		private bool _LINE_REVEAL = false;

		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}

		public string Text {
			get { return _Text; }
			// A null Text becomes "", so Render always has a string to encode into the value
			// attribute.
			set { _Text = value ?? ""; }
		}

		public string Caption {
			get { return _Caption; }
			set { _Caption = value; }
		}

		public string OnBlurEvents {
			get { return _OnBlurEvents; }
			set { _OnBlurEvents = value; }
		}

		public string STATUS_CODE {
			get { return _STATUS_CODE; }
			set { _STATUS_CODE = value; }
		}

		public int Length {
			get { return _Length; }
			set { _Length = value; }
		}

		public int Height {
			get { return _Height; }
			set { _Height = value; }
		}

		public int Decimal_Point {
			get { return _Decimal_Point; }
			set { _Decimal_Point = value; }
		}

		public bool Compulsory {
			get { return _Compulsory; }
			set { _Compulsory = value; }
		}

		public int COLSPAN {
			get { return _COLSPAN; }
			set { _COLSPAN = value; }
		}

		public int ROWSPAN {
			get { return _ROWSPAN; }
			set { _ROWSPAN = value; }
		}

		public int Index {
			get { return _Index; }
			set { _Index = value; }
		}

		public bool NEW_LINE {
			get { return _NEW_LINE; }
			set { _NEW_LINE = value; }
		}

		public bool NEW_CELL {
			get { return _NEW_CELL; }
			set { _NEW_CELL = value; }
		}

		public bool LINE_REVEAL {
			get { return _LINE_REVEAL; }
			set { _LINE_REVEAL = value; }
		}

		public bool Hidden {
			get { return _STATUS_CODE == "HIDDEN"; }
		}

		public bool Editable(string status)
		{
			return Listed(_STATUS_CODE, status);
		}

		// Whether a status is one of the ","-separated codes
		public static bool Listed(string codes, string status)
		{
			// Wrapping both sides in commas matches whole codes only. Codes "ADDNEW,UPDATE" with
			// status "UPDATE" searches ",ADDNEW,UPDATE," for ",UPDATE," and is true; status "ADD"
			// looks for ",ADD," and is false. An empty status matches empty codes, since ",,"
			// contains ",,".
			return ("," + codes + ",").Contains("," + status + ",");
		}

		public static string Attr(string name, object value)
		{
			// The value passes through Convert.ToString and is then attribute-encoded, so ints
			// such as Length can be passed; the name is written as given.
			return " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(System.Convert.ToString(value)) + "\"";
		}

		protected virtual string InputType {
			get { return "text"; }
		}

		protected virtual string Extra(bool editable)
		{
			return "";
		}

		// The input; read-only inputs still post their value
		public virtual void Render(HtmlTextWriter writer, string status, StreamContext trans)
		{
			bool editable = Editable(status);
			// A Length of 0 leaves out maxlength and size. onblur is written only when the control
			// is editable and the handler is non-empty, so a read-only input triggers no blur
			// handler.
			writer.Write("<input class=\"zz\"" + Attr("type", Hidden ? "hidden" : InputType) + Attr("name", _Name) + Attr("value", _Text)
				+ (_Length > 0 ? Attr("maxlength", _Length) + Attr("size", _Length) : "")
				+ (editable ? (_OnBlurEvents != "" ? Attr("onblur", _OnBlurEvents) : "") : " readonly") + Extra(editable) + ">");
		}
	}

	public class WebDigitBox : AComponent
	{
		protected override string InputType {
			get { return "number"; }
		}
	}

	public class WebFloatBox : WebDigitBox
	{
		protected override string Extra(bool editable)
		{
			return " step=\"any\"";
		}
	}

	public class WebDateBox : AComponent
	{
		protected override string InputType {
			get { return "date"; }
		}
	}

	public class WebHideBox : AComponent
	{
	}

	public class WebCheckBox : AComponent
	{
		public override void Render(HtmlTextWriter writer, string status, StreamContext trans)
		{
			// The value is always YES and the box is checked when Text is YES. Browsers ignore
			// readonly on checkboxes, so a locked box cancels its clicks instead.
			writer.Write("<input class=\"zz\" type=\"checkbox\" value=\"YES\"" + Attr("name", Name) + (Text == "YES" ? " checked" : "")
				+ (Editable(status) ? "" : " onclick=\"return false\"") + ">");
		}
	}

	/// <summary>
	/// A value shown, not posted
	/// </summary>
	public class WebCaption : AComponent
	{
		public override void Render(HtmlTextWriter writer, string status, StreamContext trans)
		{
			// There is no name attribute, so the form never posts this value; Text is
			// HTML-encoded.
			writer.Write("<span" + Attr("id", Name) + ">" + HttpUtility.HtmlEncode(Text) + "</span>");
		}
	}

	/// <summary>
	/// A text box; its Browser offers the values of a column as choices
	/// </summary>
	public class WebTextBox : AComponent
	{
		private WebBrowser _Browser;
		private string _UGET_CODE = "";

		public WebBrowser Browser {
			get { return _Browser; }
			set { _Browser = value; }
		}

		public string UGET_CODE {
			get { return _UGET_CODE; }
			set { _UGET_CODE = value; }
		}

		protected override string Extra(bool editable)
		{
			// The list id is Name + "_list", the same id Render passes to the Browser; the input
			// and its datalist stay paired only while both use that suffix.
			return _Browser != null && editable ? Attr("list", Name + "_list") : "";
		}

		public override void Render(HtmlTextWriter writer, string status, StreamContext trans)
		{
			base.Render(writer, status, trans);
			// The datalist is written only when the box is editable, matching Extra, so a
			// read-only box refers to no list.
			if (_Browser != null && Editable(status)) {
				_Browser.Render(writer, Name + "_list", trans);
			}
		}
	}

	public class WebBrowser
	{
		private string _UGET_CODE = "";
		private string _Data_Viewer = "";
		private string _ACTIVE_FIELD = "";

		public string UGET_CODE {
			get { return _UGET_CODE; }
			set { _UGET_CODE = value; }
		}

		public string Data_Viewer {
			get { return _Data_Viewer; }
			set { _Data_Viewer = value; }
		}

		// TABLE.COLUMN
		public string ACTIVE_FIELD {
			get { return _ACTIVE_FIELD; }
			set { _ACTIVE_FIELD = value; }
		}

		public void Render(HtmlTextWriter writer, string id, StreamContext trans)
		{
			// ACTIVE_FIELD must contain a dot, since field[1] throws IndexOutOfRangeException
			// without one. The column is aliased V so the loop reads it by one name whatever the
			// column is called.
			string[] field = _ACTIVE_FIELD.Split('.');
			writer.Write("<datalist" + AComponent.Attr("id", id) + ">");
			foreach (Dot.StreamObject.Atom.VContexts row in trans.Query("SELECT DISTINCT " + field[1] + " AS V FROM " + field[0] + " ORDER BY 1")) {
				writer.Write("<option" + AComponent.Attr("value", row["V"]) + ">");
			}
			writer.Write("</datalist>");
		}
	}
}
