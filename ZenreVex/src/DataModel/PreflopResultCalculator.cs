/*
 * Plain holders for action profit results. ActionProfitHandCount keeps a running profit total and
 * a hand count, and reports their quotient as the average.
 */
namespace ZenreVex.DataModel
{
    using System.Collections.Generic;

    public class ActionProfitData
    {
        public double ActionProfit;

        public double Dispersion;

        public List<double> ProfitByHands;
    }

    public class ActionProfitHandCount
    {
        public double TotalActionProfit;

        public int HandsCount;

        public double ActionProfitAverage => this.TotalActionProfit / this.HandsCount;

        /// <summary>
        /// Returns the same instance so calls can be chained; e.g. Increment(2).Increment(4) leaves
        /// total 6, count 2, average 3.
        /// </summary>
        public ActionProfitHandCount Increment(double actionProfit)
        {
            this.TotalActionProfit += actionProfit;
            this.HandsCount++;

            return this;
        }
    }
}
