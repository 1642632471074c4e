using Gurock.SmartInspect;
using ZenreVex.Telemetry;

namespace ZenreVex.Common
{
	/// <summary>
	/// Checks the program's memory every interval against the policy, and when the limit is
	/// reached logs it, tells telemetry and lets the policy act.
	/// </summary>
	public class MemoryMonitor : ActionTimer
	{
		private readonly IMemoryLimitPolicy policy;
		private readonly Session session;
		private readonly MemoryProvider memoryProvider;

		public MemoryMonitor(IMemoryLimitPolicy policy, int intervalMs, Session session) : base(intervalMs, session)
		{
			this.policy = policy;
			this.session = session;
			memoryProvider = new MemoryProvider(session);
		}

		/// <summary>
		/// Starts the checks and returns this monitor.
		/// </summary>
		public new MemoryMonitor Start()
		{
			base.Start();
			return this;
		}

		public override void Action()
		{
			float usedMemoryMb = memoryProvider.GetUsedMemoryMb();
			if (!policy.IsLimitReached(usedMemoryMb))
				return;

			session.LogWarning($"Memory limit reached: {usedMemoryMb} MB used");
			Telemetric.TrackEvent(TeleEvents.MemoryLimitReahed, TeleMetrics.UsedMemoryMb, usedMemoryMb);
			policy.OnLimitReached();
		}
	}
}
