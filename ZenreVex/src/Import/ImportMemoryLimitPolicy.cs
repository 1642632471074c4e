using Common;
using ZenreVex.Common;

namespace ZenreVex.Import
{
	/// <summary>
	/// An import or statistics build the user started is stopped when the program uses more than
	/// the limit, before it runs out of memory.
	/// </summary>
	public class ImportMemoryLimitPolicy : IMemoryLimitPolicy
	{
		private readonly float limitMb;

		public ImportMemoryLimitPolicy(float limitMb)
		{
			this.limitMb = limitMb;
		}

		public bool IsLimitReached(float usedMemoryMb)
		{
			return usedMemoryMb > limitMb && (Workflow.Get<ImportStateProvider>()?.IsManualImportRunning ?? false);
		}

		public void OnLimitReached()
		{
			LogSessions.Import.LogWarning("The import is stopped: memory limit reached");
			ImportViewModel._cancellationTokenSource?.Cancel();
		}
	}
}
