using System.Threading;

namespace ZenreVex.Common
{
	public static class ApplicationInstanceHelper
	{
		/// <summary>
		/// Held by the running program until it exits.
		/// </summary>
		private static Mutex instanceMutex;

		/// <summary>
		/// Whether another copy of the program runs: it holds the program's mutex longer than
		/// timeoutMs (a copy that is closing gets that long to let it go). Otherwise this copy takes
		/// the mutex.
		/// </summary>
		public static bool IsAnotherInstanceExisted(int timeoutMs)
		{
			instanceMutex = new Mutex(false, @"Global\CalsaLia");
			try
			{
				return !instanceMutex.WaitOne(timeoutMs);
			}
			catch (AbandonedMutexException)
			{
				// The other copy ended without letting the mutex go; it is this copy's now.
				return false;
			}
		}
	}
}
