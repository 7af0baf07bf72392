/*
 * Converts values without throwing: null becomes "", an unparsable number 0, and DateTime.MinValue
 * "" instead of a formatted date.
 */
using System;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	public class XConvert : BLogic
	{
		public string ToString(object value)
		{
			return Convert.ToString(value) ?? "";
		}

		public int ToInt(string value)
		{
			int result;
			return int.TryParse(value, out result) ? result : 0;
		}

		// "" for a date that is not set
		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
