using System;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// Trace lines on standard error; Debug only while IXLELIN_DEBUG_LOG
	/// </summary>
	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string file, string message)
		{
			if (IXLELIN_DEBUG_LOG) {
				Console.Error.WriteLine("DEBUG " + file + ": " + message);
			}
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine("ERROR " + file + ": " + error);
		}
	}
}
