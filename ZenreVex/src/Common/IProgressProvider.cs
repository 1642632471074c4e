using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// The state of a long operation, read by a progress view while the operation runs; Started
    /// and Stopped mark the span in which it runs.
    /// </summary>
    public interface IProgressProvider
    {
        event Action Started;

        event Action Stopped;

        string ProgressDetails { get; }

        string CurrentOperationDescription { get; }

        double ProgressPercents { get; }

        bool PerformingProgresslessOperation { get; }

        TimeSpan ElapsedTime { get; }
    }
}
