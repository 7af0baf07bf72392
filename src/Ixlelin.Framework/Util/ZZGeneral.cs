using System;
using System.Configuration;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
	public static class ZZGeneral
	{
		public static string Base64Encoder(string data)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
		}

		// A value of the current request, "" when absent
		public static string XRequest(string name)
		{
			return HttpContext.Current.Request[name] ?? "";
		}

		// The name of the connection string, from the appSetting DbName
		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}
	}

	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}
}
