/*
 * Carries one move of the replayer between hand states: the state left, the state reached and
 * whether the move went forward through the hand.
 */
using System;

namespace ZenreVex.Replayer
{
    public class ReplayerHandStateChangedEventArgs : EventArgs
    {
        public ReplayerHandStateChangedEventArgs(ReplayerHandState oldState, ReplayerHandState newState, bool isForward)
        {
            OldState = oldState;
            NewState = newState;
            IsForward = isForward;
        }

        /// <summary>
        /// The state left; null when none was shown.
        /// </summary>
        public ReplayerHandState OldState { get; }

        public ReplayerHandState NewState { get; }

        public bool IsForward { get; }
    }
}
