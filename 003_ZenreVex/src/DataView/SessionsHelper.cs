using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class SessionsHelper
    {
        /// <summary>
        /// A pause between two hands longer than this ends one session and starts the next.
        /// </summary>
        public static readonly TimeSpan MaxInactiveIntervalInSession = TimeSpan.FromMinutes(30);

        /// <summary>
        /// The cash hands in date order, cut into sessions wherever two hands lie further apart
        /// than MaxInactiveIntervalInSession.
        /// </summary>
        public static List<CashSession> GetCashSessions(IEnumerable<ReportHandData> handDatas, Currencies currency)
        {
            var sessions = new List<CashSession>();
            var current = new List<ReportHandData>();
            foreach (var handData in handDatas.Where(x => !x.IsTourney).OrderBy(x => x))
            {
                if (current.Count > 0 && handData.Date - current[current.Count - 1].Date > MaxInactiveIntervalInSession)
                {
                    sessions.Add(new CashSession(current, currency));
                    current = new List<ReportHandData>();
                }
                current.Add(handData);
            }
            if (current.Count > 0)
                sessions.Add(new CashSession(current, currency));
            return sessions;
        }
    }
}
