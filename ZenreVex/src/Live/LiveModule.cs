using System;
using Common;

namespace ZenreVex.Live
{
	public class LiveModule
	{
		/// <summary>
		/// Registers the services that turn live hands (recorded actions) into hands and hand
		/// history files; these are saved under LiveHandHistories in the working folder.
		/// </summary>
		public void Initialize()
		{
			Workflow.RegisterInstance<ILiveHandActionsConverter>(new LiveActionsToHandConverter());
			Workflow.RegisterInstance<ILiveHhConverter>(new PokerStarsLiveHhConverter());
			Workflow.RegisterInstance<ILiveHandsSaver>(new LiveHhSaver { Directory = Environment.CurrentDirectory + "\\LiveHandHistories" });
		}
	}
}
