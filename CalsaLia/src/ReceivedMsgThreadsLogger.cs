/*
 * Timer-driven reporter that publishes the public ThreadsCount field to the HUD watch named
 * MsgHandlerThreadsCount.
 */
using Common;
using ZenreVex.Common;
using System;

namespace CalsaLia
{
	public class ReceivedMsgThreadsLogger : ActionTimer
	{
		public int ThreadsCount;

		public ReceivedMsgThreadsLogger() : base(10000, null) {
		}

		public override void Action() {
			LogSessions.Hud.WatchInt("MsgHandlerThreadsCount", ThreadsCount);
		}
	}

}
