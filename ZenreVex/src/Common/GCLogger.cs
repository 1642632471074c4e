using System;

namespace ZenreVex.Common
{
	/// <summary>
	/// Logs each full garbage collection with the managed memory before and after it.
	/// </summary>
	public class GCLogger : IGCObserver
	{
		public void OnFullGCApproach()
		{
			LogSessions.Main.LogMessage($"Full GC approaching, managed memory {GC.GetTotalMemory(false) / 1024 / 1024} MB");
		}

		public void OnFullGCComplete()
		{
			LogSessions.Main.LogMessage($"Full GC complete, managed memory {GC.GetTotalMemory(false) / 1024 / 1024} MB");
		}
	}
}
