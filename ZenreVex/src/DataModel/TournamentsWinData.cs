/*
 * Accumulates the money results of tournaments (prizes, bounties and buy-ins) together with counts
 * of completed tournaments, buy-ins and hands, and derives ROI and net winnings from them. Results
 * enter through OnFinishedTournament or the summary-based Add, bounties through AddBounty and
 * rebuys through OnDidRebuy, while RollbackTournament undoes a finished tournament and
 * Add(TournamentsWinData) merges in another total. ReturnedBuyinsCount holds a sum of
 * prize-to-buy-in ratios, so ROI is measured in buy-ins rather than in currency. The stored values
 * are protobuf members, while Roi, RoiInPercents, NetWon and Currency are computed on each read.
 */
using System;
using System.Runtime.CompilerServices;

using ProtoBuf;

using ZenreVex.Poker;
using ZenreVex.Common;
using ZenreVex.Config;
namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class TournamentsWinData
    {
        [ProtoMember(1)]
        public Double Prizes { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [ProtoMember(2)]
        public Double Bounties { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(3)]
        public Double BuyIns { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [ProtoMember(4)]
        public Int32 CompletedTournamentsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [ProtoMember(5)]
        public Int32 HandsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(7)]
        public Int32 BuyinsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Sum over tournaments of prize / buy-in: winning 30 on a 10 buy-in adds 3, and getting a
        /// buy-in back exactly adds 1.
        /// </summary>
        [ProtoMember(8)]
        public Double ReturnedBuyinsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public Double Roi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (this.ReturnedBuyinsCount - this.BuyinsCount) / this.BuyinsCount; }
        }

        public Currencies Currency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ConfigCurrencies.I.MainCurrency; }
        }

        public Double RoiInPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Turns the NaN from an empty total into 0, while the 0.5 from the Roi example
                // becomes 50.
                if (!Double.IsNaN(this.Roi))
                {
                    return this.Roi * 100.0;
                }

                return 0;
            }
        }

        public Double NetWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (this.Prizes - this.BuyIns); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnFinishedTournament(Double prize, Double buyIn)
        {
            // Money and the ratio are added only for a positive buy-in, which keeps prize / buyIn
            // from dividing by zero. A free tournament still counts in both counters, so it lowers
            // Roi.
            if (buyIn > 0)
            {
                this.Prizes += prize;
                this.BuyIns += buyIn;
                this.ReturnedBuyinsCount += prize / buyIn;
            }
            this.CompletedTournamentsCount++;
            this.BuyinsCount++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RollbackTournament(Double prize, Double buyInSum, Double bounties)
        {
            // Mirrors OnFinishedTournament with the same positive buy-in guard, and also takes
            // back bounties that AddBounty credited.
            if (buyInSum > 0)
            {
                this.Prizes -= prize;
                this.BuyIns -= buyInSum;
                this.ReturnedBuyinsCount -= prize / buyInSum;
                this.Bounties -= bounties;
            }
            this.CompletedTournamentsCount -= 1;
            this.BuyinsCount -= 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddBounty(Double bounty, Double buyIn)
        {
            // A bounty counts both as prize money and in its own total, and its ratio is taken
            // against the tournament's buy-in without changing BuyinsCount.
            if (buyIn > 0)
            {
                this.Prizes += bounty;
                this.ReturnedBuyinsCount += bounty / buyIn;
                this.Bounties += bounty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDidRebuy(Double rebuyAmount, Int32 rebuysCount)
        {
            // Rebuys raise the cost and the buy-in count but add no ratio, so two rebuys after one
            // 10 buy-in that paid 30 give (3 - 3) / 3 = 0.
            if (rebuyAmount > 0 && rebuysCount > 0)
            {
                this.BuyIns += rebuyAmount;
                this.BuyinsCount += rebuysCount;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(TournamentsWinData data)
        {
            // A plain field-by-field sum; Roi is then recomputed from the merged totals rather
            // than averaged.
            this.Prizes += data.Prizes;
            this.BuyIns += data.BuyIns;
            this.ReturnedBuyinsCount += data.ReturnedBuyinsCount;
            this.Bounties += data.Bounties;
            this.CompletedTournamentsCount += data.CompletedTournamentsCount;
            this.BuyinsCount += data.BuyinsCount;
            this.HandsCount += data.HandsCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TournamentsWinData Add(PlayerTournamentSummary summary, TournamentInfo tournamentInfo, Currencies currency)
        {
            if (summary == null)
            {
                throw new ArgumentNullException("summary");
            }
            if (tournamentInfo == null)
            {
                throw new ArgumentNullException("tournamentInfo");
            }

            // Prize, bounties and invested amount are all converted from the tournament's currency
            // into the requested one before they are summed.
            var prize = summary.Prize.ConvertCurrencies(tournamentInfo.Currency, currency);
            var bounties = summary.Bounties.ConvertCurrencies(tournamentInfo.Currency, currency);
            // A null invested amount is treated as 0, which skips the money block below but still
            // counts the tournament and its hands.
            var buyIn = (summary.TotalMoneyInvested(tournamentInfo) ?? 0.0)
                .ConvertCurrencies(tournamentInfo.Currency, currency);

            if (buyIn > 0)
            {
                this.Prizes += prize;
                this.BuyIns += buyIn;
                this.ReturnedBuyinsCount += prize / buyIn;
                this.Bounties += bounties;
            }

            this.CompletedTournamentsCount++;
            this.BuyinsCount++;
            this.HandsCount += summary.HandsCount;

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TournamentsWinData Clone()
        {
            // The initializer can set the private setters because it runs inside the class; it
            // copies all seven stored values.
            return new TournamentsWinData
            {
                Prizes = Prizes,
                Bounties = Bounties,
                BuyIns = BuyIns,
                CompletedTournamentsCount = CompletedTournamentsCount,
                HandsCount = HandsCount,
                BuyinsCount = BuyinsCount,
                ReturnedBuyinsCount = ReturnedBuyinsCount
            };
        }
    }
}
