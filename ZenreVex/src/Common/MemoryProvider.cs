using System;
using System.ComponentModel;
using System.Diagnostics;
using Gurock.SmartInspect;

namespace ZenreVex.Common
{
	/// <summary>
	/// The machine's free memory, from the Memory performance counter, and the program's own use.
	/// </summary>
	public class MemoryProvider
	{
		private readonly Session session;
		private readonly PerformanceCounter availableMemoryCounter;

		/// <summary>
		/// A counter that cannot be made (the performance counters are off or not allowed) is
		/// logged to the session.
		/// </summary>
		public MemoryProvider(Session session)
		{
			this.session = session;
			try
			{
				availableMemoryCounter = new PerformanceCounter("Memory", "Available MBytes", true);
			}
			catch (Exception e) when (e is InvalidOperationException || e is Win32Exception || e is UnauthorizedAccessException || e is PlatformNotSupportedException)
			{
				session.LogException("Can't create the available memory counter", e);
			}
		}

		/// <summary>
		/// 0 when the counter could not be made or read.
		/// </summary>
		public float GetAvailableMemoryMb()
		{
			try
			{
				return availableMemoryCounter?.NextValue() ?? 0f;
			}
			catch (Exception e) when (e is InvalidOperationException || e is Win32Exception || e is UnauthorizedAccessException || e is PlatformNotSupportedException)
			{
				session.LogException("Can't read the available memory counter", e);
				return 0f;
			}
		}

		/// <summary>
		/// The memory the program holds for itself alone (private bytes).
		/// </summary>
		public float GetUsedMemoryMb()
		{
			using (Process process = Process.GetCurrentProcess())
			{
				return process.PrivateMemorySize64 / 1024f / 1024f;
			}
		}
	}
}
