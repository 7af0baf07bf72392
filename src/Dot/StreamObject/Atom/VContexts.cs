/*
 * Holds string values by name and converts them to and from a query-string-like text. A name that
 * was never set reads as "", so callers test for "" rather than for absence. Encode and Decode
 * round-trip any keys and values because both sides use URI escaping.
 */
using System;
using System.Collections.Generic;

namespace Dot.StreamObject.Atom
{
	/// <summary>
	/// Named string values; a missing name reads as ""
	/// </summary>
	public class VContexts
	{
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public string this[string name] {
			get { return getValue(name); }
			// A null value is stored as "", so reads never return null.
			set { _Values[name] = value ?? ""; }
		}

		public int Count {
			get { return _Values.Count; }
		}

		public IEnumerable<string> Keys {
			get { return _Values.Keys; }
		}

		public string getValue(string name)
		{
			string value;
			return _Values.TryGetValue(name, out value) ? value : "";
		}

		public int getInteger(string name)
		{
			int value;
			// Empty or non-numeric text gives 0. For example, "12" gives 12 and "abc" gives 0.
			return int.TryParse(getValue(name), out value) ? value : 0;
		}

		public bool getBoolean(string name)
		{
			string value = getValue(name).ToUpper();
			return value == "YES" || value == "1" || value == "TRUE";
		}

		public string Encode()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in _Values) {
				pairs.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value));
			}
			return string.Join("&", pairs);
		}

		public static VContexts Decode(string data)
		{
			VContexts values = new VContexts();
			foreach (string pair in data.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] parts = pair.Split(new char[] { '=' }, 2);
				// Each pair splits on its first "=" only, so "a=1=2&b" gives a = "1=2" and b = "".
				// A repeated name keeps its last value.
				values[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
			}
			return values;
		}
	}
}
