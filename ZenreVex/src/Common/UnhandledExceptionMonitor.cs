using System;

namespace ZenreVex.Common
{
	/// <summary>
	/// Tells of exceptions no code caught on any thread of the program, before the runtime ends
	/// it.
	/// </summary>
	public static class UnhandledExceptionMonitor
	{
		public static event Action<Exception> UnhandledException;

		static UnhandledExceptionMonitor()
		{
			AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
				UnhandledException?.Invoke(e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject)));
		}
	}
}
