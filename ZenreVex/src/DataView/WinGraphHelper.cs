/*
 * Turns hand lists into graph data. GetWinGraphViewData sorts the hands, keeps running totals in
 * one WinGraphPoint and converts each hand's amounts with ToUnits. It stores a copy of that point
 * every step hands and widens the vertical range only with the values ShownValues says are drawn.
 * GridLines places the lines for both axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class WinGraphHelper
    {
        /// <summary>
        /// Cumulative points over the hands in date order, starting from a zero point, thinned to
        /// at most maxPointsCount points after it (the last hand always gets one). Amounts are in
        /// the options' units: big blinds, chips as played, or cents of the chosen currency.
        /// </summary>
        public static WinGraphViewData GetWinGraphViewData(List<ReportHandData> hands, WinGraphOptions options, out WinGraphSummary summary, int maxPointsCount)
        {
            // Sorted by ReportHandData's own ordering.
            var sorted = hands.OrderBy(x => x).ToList();
            // At least one, so every hand gets a point when there are few; 2500 hands with at most
            // 1000 points give a step of 3, points after hands 3, 6 up to 2499 and then 2500, 834
            // in all after the start.
            int step = Math.Max(1, (int)Math.Ceiling(sorted.Count / (double)maxPointsCount));
            var current = new WinGraphPoint { Date = sorted.Count > 0 ? sorted[0].Date : default(DateTime) };
            // Stored as a copy, so later additions to the running point leave stored points
            // unchanged.
            var points = new List<WinGraphPoint> { Copy(current) };
            double min = 0, max = 0;

            for (int i = 0; i < sorted.Count; i++)
            {
                var hand = sorted[i];
                double won = ToUnits(hand.AmountWon, hand, options.AmountUnits);
                double ev = ToUnits(hand.AmountWon + hand.AllInEvDiff, hand, options.AmountUnits);
                current.Date = hand.Date;
                current.HandsCount++;
                current.AmountWon += won;
                current.AllinEV += ev;
                current.AmountWonInBB += hand.AmountWonInBb;
                // The big blind values are worked out from the raw amounts whatever units the
                // options choose.
                current.AllinEVInBB += (double)(hand.AmountWon + hand.AllInEvDiff) / hand.BBAmount;
                if (hand.WentToSd)
                {
                    current.AmountWonAtSD += won;
                    current.AmountWonAtSDInBB += hand.AmountWonInBb;
                }
                else
                {
                    current.AmountWonWithoutSD += won;
                    current.AmountWonWithoutSDInBB += hand.AmountWonInBb;
                }

                // A point is kept on every step-th hand and on the last one.
                if ((i + 1) % step != 0 && i != sorted.Count - 1)
                    continue;
                points.Add(Copy(current));
                // The range starts at zero and grows only at kept points, so values between them
                // are left out of it.
                foreach (var value in ShownValues(current, options))
                {
                    min = Math.Min(min, value);
                    max = Math.Max(max, value);
                }
            }

            summary = new WinGraphSummary
            {
                HandsCount = current.HandsCount,
                AmountWon = current.AmountWon,
                AllinEv = current.AllinEV,
                AmountWonAtSd = current.AmountWonAtSD,
                AmountWonWithoutSd = current.AmountWonWithoutSD,
                AmountWonInBB = current.AmountWonInBB,
                AmountUnits = options.AmountUnits
            };

            return new WinGraphViewData
            {
                WinGraphPoints = points,
                HandsCount = current.HandsCount,
                AmountRange = new Range(min, max),
                VerticalGridLines = GridLines(0, current.HandsCount),
                HorizontalGridLines = GridLines(min, max)
            };
        }

        private static double ToUnits(int amount, ReportHandData hand, AmountUnits units)
        {
            if (units == AmountUnits.BigBlind)
                return (double)amount / hand.BBAmount;
            var currency = units.ToCurrency();
            // Tournament hands and units with no currency keep the raw amount as played.
            if (currency == null || hand.IsTourney)
                return amount;
            return amount.ConvertCurrencies(hand.Currency, currency.Value);
        }

        private static IEnumerable<double> ShownValues(WinGraphPoint point, WinGraphOptions options)
        {
            if (options.ShowAmountWon)
                yield return point.AmountWon;
            if (options.ShowAllinEv)
                yield return point.AllinEV;
            if (options.ShowAmountWonAtSd)
                yield return point.AmountWonAtSD;
            if (options.ShowAmountWonWithoutSd)
                yield return point.AmountWonWithoutSD;
        }

        /// <summary>
        /// Lines at round steps (1, 2 or 5 times a power of ten) giving about ten lines over the
        /// span.
        /// </summary>
        public static List<double> GridLines(double from, double to)
        {
            var lines = new List<double>();
            double span = to - from;
            // An empty or reversed span, such as zero hands, gives no lines.
            if (span <= 0)
                return lines;
            // For a span from 0 to 137: 13.7 gives a magnitude of 10, steps of 10 are too many
            // (13.7), 20 gives 6.85, so the lines are 0, 20 up to 120.
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(span / 10)));
            double step = new[] { 1, 2, 5, 10 }.Select(x => x * magnitude).First(x => span / x <= 10);
            for (double line = Math.Ceiling(from / step) * step; line <= to; line += step)
                lines.Add(line);
            return lines;
        }

        private static WinGraphPoint Copy(WinGraphPoint point)
        {
            // A new point with the date set, then the given point's values added into it, so the
            // result is a separate instance.
            return new WinGraphPoint { Date = point.Date }.Add(point);
        }
    }
}
