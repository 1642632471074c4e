using System;
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Cash hands played without a pause longer than SessionsHelper.MaxInactiveIntervalInSession,
    /// in date order, with their winnings in one currency.
    /// </summary>
    public class CashSession
    {
        public List<ReportHandData> HandDatas { get; }

        public DateTime DateStarts => HandDatas[0].Date;

        public DateTime DateEnds => HandDatas[HandDatas.Count - 1].Date;

        public WinningsData WinningsData { get; }

        public CashSession(List<ReportHandData> handDatas, Currencies currency)
        {
            HandDatas = handDatas;
            WinningsData = new WinningsData { Currency = currency };
            foreach (var handData in handDatas)
                WinningsData.Add(handData);
        }

        public List<ReportHandData> HandDatasCloned()
        {
            return new List<ReportHandData>(HandDatas);
        }
    }
}
