// Replacement for part of the Cad.CyUtil utility library, which is not available here:
// only the members this library calls, written from their callers.
using System;
using System.Diagnostics;

namespace Cad.CyUtil
{
	public enum LoggingType
	{
		Error,
		Warning,
		Info,
		Debug
	}

	/// <summary>
	/// Writes the library's messages through System.Diagnostics.Trace, naming the sender's type.
	/// </summary>
	public static class Logging
	{
		public static void Log(object sender, string message, LoggingType type)
		{
			string source = sender == null ? "" : sender.GetType().Name;
			string line = string.Format("{0}: {1}", source, message);
			switch (type)
			{
				case LoggingType.Error:
					Trace.TraceError(line);
					break;
				case LoggingType.Warning:
					Trace.TraceWarning(line);
					break;
				default:
					Trace.TraceInformation(line);
					break;
			}
		}

		public static void Log(object sender, string method, string message, LoggingType type)
		{
			Log(sender, method + ": " + message, type);
		}

		public static void Log(object sender, Exception exception)
		{
			Log(sender, exception.ToString(), LoggingType.Error);
		}
	}
}
