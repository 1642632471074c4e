using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex
{
	public static class UpdateFirstRunner
	{
		/// <summary>
		/// Runs the update unless it has run before on this installation, and records that it ran
		/// (ConfigUpdates).
		/// </summary>
		public static void Run(IFirstRunUpdate update)
		{
			string name = update.GetType().Name;
			if (ConfigUpdates.I.RunUpdates.Contains(name))
				return;

			LogSessions.Main.LogMessage($"Running the first-run update {name}");
			update.Run();

			ConfigUpdates.I.RunUpdates.Add(name);
			ConfigUpdates.I.Save();
		}
	}
}
