// Stand-in for Unity's UnityEngine.Debug (the engine is absent here): log lines go to the console
// (warnings prefixed "[Warning] ", errors "[Error] ", exceptions "[Exception] " with their stack trace).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message)
		{
			Write(string.Empty, message);
		}

		public static void Log(object message, Object context)
		{
			Write(string.Empty, message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(string.Empty, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write("[Warning] ", message);
		}

		public static void LogError(object message)
		{
			Write("[Error] ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("[Error] ", message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write("[Error] ", string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Write("[Exception] ", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write("[Exception] ", exception);
		}

		// Pauses the editor in Unity; here it only logs.
		public static void Break()
		{
			Write(string.Empty, "Debug.Break()");
		}
	}
}
