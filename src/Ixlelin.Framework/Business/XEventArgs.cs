/*
 * Carries one event into the business logic. In the tests, UDEF_CODE names the event (FIRST,
 * LOOKUP), Top caps the rows Search returns, and Data holds named inputs.
 */
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// An event handed to the business logic
	/// </summary>
	public class XEventArgs
	{
		private int _Top = 0;
		private string _UDEF_CODE = "";
		private string _Events = "";
		private string _STATUS_CODE = "";
		private string _Sender = "";
		/// <summary>
		/// Data is created once and has no setter, so callers fill it in place instead of replacing
		/// it.
		/// </summary>
		private VContexts _Data = new VContexts();

		public int Top {
			get { return _Top; }
			set { _Top = value; }
		}

		public string UDEF_CODE {
			get { return _UDEF_CODE; }
			set { _UDEF_CODE = value; }
		}

		public string Events {
			get { return _Events; }
			set { _Events = value; }
		}

		public string STATUS_CODE {
			get { return _STATUS_CODE; }
			set { _STATUS_CODE = value; }
		}

		public string Sender {
			get { return _Sender; }
			set { _Sender = value; }
		}

		public VContexts Data {
			get { return _Data; }
		}
	}
}
