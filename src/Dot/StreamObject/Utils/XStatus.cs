using System.Web;
using Dot.StreamObject.Atom;

namespace Dot.StreamObject.Utils
{
	/// <summary>
	/// The request's values: its query, then its form
	/// </summary>
	public class XStatus : VContexts
	{
		public void OnInit(HttpContext objHttpContext)
		{
			HttpRequest request = objHttpContext.Request;
			foreach (string key in request.QueryString.AllKeys) {
				if (key != null) this[key] = request.QueryString[key];
			}
			foreach (string key in request.Form.AllKeys) {
				if (key != null) this[key] = request.Form[key];
			}
		}
	}
}
