using System;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// A failure while building the statistics of one hand, with that hand.
    /// </summary>
    public class HandHandlingException : Exception
    {
        public readonly Hand Hand;

        public HandHandlingException(Hand hand, Exception innerException)
            : base($"Error handling hand {hand?.IdInDatabase}: {innerException?.Message}", innerException)
        {
            Hand = hand;
        }
    }
}
