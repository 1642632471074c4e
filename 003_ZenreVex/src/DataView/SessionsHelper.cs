using System;

namespace ZenreVex.DataView
{
    public static class SessionsHelper
    {
        /// <summary>
        /// A pause between two hands longer than this ends one session and starts the next.
        /// </summary>
        public static readonly TimeSpan MaxInactiveIntervalInSession = TimeSpan.FromMinutes(30);
    }
}
