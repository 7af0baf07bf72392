/*
 * Parses a separated string of name=value pairs into the VContexts it extends.
 */
using System;
using System.Text;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// Splits "a=1|b=2" (each part Base64 when DecodeBase64) into named values
	/// </summary>
	public class Spliter : VContexts
	{
		private string _Data;
		private char _Separator = '|';
		private char _Separatorb = '=';
		private bool _DecodeBase64 = false;

		public Spliter(string data)
		{
			_Data = data ?? "";
		}

		public char Separator {
			get { return _Separator; }
			set { _Separator = value; }
		}

		public char Separatorb {
			get { return _Separatorb; }
			set { _Separatorb = value; }
		}

		public bool DecodeBase64 {
			get { return _DecodeBase64; }
			set { _DecodeBase64 = value; }
		}

		public void Split()
		{
			// Empty parts are dropped, and each part is Base64-decoded as UTF-8 first when
			// DecodeBase64. It is then split at the first Separatorb only, so "a=b=c" gives a =
			// "b=c" and "a" gives a = "". A repeated name overwrites the earlier value, and a part
			// that is not valid Base64 makes FromBase64String throw FormatException.
			foreach (string part in _Data.Split(new char[] { _Separator }, StringSplitOptions.RemoveEmptyEntries)) {
				string pair = _DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				string[] parts = pair.Split(new char[] { _Separatorb }, 2);
				this[parts[0]] = parts.Length > 1 ? parts[1] : "";
			}
		}
	}
}
