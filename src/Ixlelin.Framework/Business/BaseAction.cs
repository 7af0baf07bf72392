/*
 * Carries one screen request. Process dispatches the event text in ZZEventArgs to the matching
 * abstract handler, which a subclass supplies along with OnInit and Render.
 */
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// One request of a screen: OnInit, Process (the event of ZZEventArgs), Render
	/// </summary>
	public abstract class BaseAction
	{
		private StreamContext _Trans;
		private string _DbName = "";
		private string _ZZEventArgs = "";
		private string _ZZVIEW_STATUS_CODE = "";

		public StreamContext Trans {
			get { return _Trans; }
			set { _Trans = value; }
		}

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public string ZZEventArgs {
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		public string ZZVIEW_STATUS_CODE {
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}

		public abstract void OnInit(HttpContext objHttpContext);
		public abstract void Render(HtmlTextWriter objTextWriter);
		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

		public virtual void Process()
		{
			// A null event is treated like "", which does nothing.
			string events = _ZZEventArgs ?? "";
			switch (events) {
				case "":
				break;
				case "FIRST": case "LAST": case "NEXT": case "PREV": case "CANCEL":
				case "LOOKUP": case "PICKUP": case "ACTIVETAB":
					OnRetrieve(events);
				break;
				case "DEFAULT":
					OnDefault();
				break;
				case "SAVE":
					// SAVE inserts only when ZZVIEW_STATUS_CODE is exactly "ADDNEW". Any other
					// status updates.
					if (_ZZVIEW_STATUS_CODE == "ADDNEW") {
						OnAddNew();
					} else {
						OnUpdate();
					}
				break;
				case "DELETE":
					OnDelete();
				break;
				default:
					// Any other event needs an action before a colon. For example, "PRINT:A1"
					// calls OnUserDef("PRINT", "A1"). With no colon, or a colon in first position,
					// nothing runs.
					int colon = events.IndexOf(':');
					if (colon > 0) {
						OnUserDef(events.Substring(0, colon), events.Substring(colon + 1));
					}
				break;
			}
		}
	}
}
