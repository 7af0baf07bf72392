/*
 * Keeps string values per panel and key in one VContexts under "panel|key", so all panels travel
 * as a single encoded text.
 */
using Dot.StreamObject.Atom;

namespace Dot.StreamObject.Utils.Xml
{
	/// <summary>
	/// Values kept per panel between requests, in one hidden field
	/// </summary>
	public class WebPanels
	{
		private VContexts _Values = new VContexts();
		public string this[string panel, string key] {
			get { return _Values[panel + "|" + key]; }
			set { _Values[panel + "|" + key] = value; }
		}

		public void setValue(string panel, string key, VContexts values)
		{
			// A whole VContexts is stored as its encoded text, and the outer Encode escapes it
			// again.
			this[panel, key] = values.Encode();
		}

		public VContexts getVContexts(string panel, string key)
		{
			return VContexts.Decode(this[panel, key]);
		}

		public string Encode()
		{
			return _Values.Encode();
		}

		public void Load(string data)
		{
			VContexts values = VContexts.Decode(data);
			foreach (string key in values.Keys) {
				// Merges into the existing values, so held keys that are absent from data stay.
				_Values[key] = values[key];
			}
		}
	}
}
