using System;
using System.Threading;
using Gurock.SmartInspect;

namespace ZenreVex.Common
{
	/// <summary>
	/// Runs Action every interval on a pool thread, from Start until Stop. A failing Action is
	/// logged to the session (LogSessions.Main when none is given) and runs again at the next tick.
	/// </summary>
	public abstract class ActionTimer : IDisposable
	{
		private readonly int intervalMs;
		private readonly Session session;
		private Timer timer;

		protected ActionTimer(int intervalMs, Session session)
		{
			this.intervalMs = intervalMs;
			this.session = session;
		}

		public abstract void Action();

		/// <summary>
		/// The first Action runs one interval after the start.
		/// </summary>
		public void Start()
		{
			timer = new Timer(Tick, null, intervalMs, intervalMs);
		}

		public void Stop()
		{
			timer?.Dispose();
			timer = null;
		}

		public void Dispose()
		{
			Stop();
		}

		private void Tick(object state)
		{
			try
			{
				Action();
			}
			catch (Exception e)
			{
				(session ?? LogSessions.Main).LogException($"{GetType().Name} failed", e);
			}
		}
	}
}
