using System;
using ZenreVex.Telemetry;

namespace ZenreVex.Common
{
	/// <summary>
	/// Logs the program's memory once a minute: its private bytes and its managed heap.
	/// </summary>
	public class MemoryLogger : ActionTimer
	{
		private readonly MemoryProvider memoryProvider = new MemoryProvider(LogSessions.Main);

		public MemoryLogger() : base(60000, LogSessions.Main)
		{
		}

		/// <summary>
		/// Starts the logging and returns this logger.
		/// </summary>
		public new MemoryLogger Start()
		{
			base.Start();
			return this;
		}

		public override void Action()
		{
			LogSessions.Main.WatchDouble(TeleMetrics.UsedMemoryMb, memoryProvider.GetUsedMemoryMb());
			LogSessions.Main.WatchDouble("Managed memory (mb)", GC.GetTotalMemory(false) / 1024d / 1024d);
		}
	}
}
