using System;
using System.Threading.Tasks;

namespace ZenreVex.Common
{
    public static class ActionDelayHelper
    {
        /// <summary>
        /// Waits delayMs, then runs the action only if the condition still holds at that moment.
        /// The continuation returns to the caller's context, so UI callers stay on the UI thread.
        /// </summary>
        public static async Task ExecuteWithDelayAsync(Action action, Func<bool> condition, int delayMs)
        {
            await Task.Delay(delayMs);

            if (condition())
                action();
        }
    }
}
