/*
 * Loads every ZZCAPTION row into memory, keyed by "UID_CODE|LABEL_ID", and answers caption lookups
 * from it, so LoadCaption must run before Caption.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Dot.StreamObject.Atom;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// The captions of ZZCAPTION; a label with none is its own caption
	/// </summary>
	public class ZZCaptions
	{
		private string _DbName = "";
		private VContexts _Captions = new VContexts();

		public string DbName {
			get { return _DbName; }
			set { _DbName = value; }
		}

		public void LoadCaption()
		{
			foreach (VContexts row in new StreamContext(_DbName).Query("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION")) {
				_Captions[row["UID_CODE"] + "|" + row["LABEL_ID"]] = row["CAPTION"];
			}
		}

		public string Caption(string uid, string label)
		{
			string caption = _Captions[uid + "|" + label];
			// An empty caption falls back to the label; Window compares the result with the label
			// to detect a missing caption.
			return caption == "" ? label : caption;
		}
	}
}
