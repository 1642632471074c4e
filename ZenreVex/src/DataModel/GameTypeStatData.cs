using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's statistics in one game type option: one StatData per filter, the hands played
    /// and the big blinds won.
    /// </summary>
    [ProtoContract]
    public class GameTypeStatData
    {
        [ProtoMember(1)] public Dictionary<int, StatData> FiltersData = new Dictionary<int, StatData>();
        [ProtoMember(2)] public int HandsCount;
        [ProtoMember(3)] public double AmountWon;

        /// <summary>
        /// Null when the player has no stat for the filter.
        /// </summary>
        public StatData GetStatData(int filterId)
        {
            StatData statData;
            return FiltersData.TryGetValue(filterId, out statData) ? statData : null;
        }

        /// <summary>
        /// The filter's opportunities; 0 when the player has no stat for it.
        /// </summary>
        public int GetOpportunities(int filterId)
        {
            return GetStatData(filterId)?.Opportunities ?? 0;
        }

        public StatData GetStatDataOrCreate(int filterId)
        {
            StatData statData;
            if (!FiltersData.TryGetValue(filterId, out statData))
                FiltersData.Add(filterId, statData = new StatData());
            return statData;
        }

        public GameTypeStatData IncrementHandsCount(int count)
        {
            HandsCount += count;
            return this;
        }

        public GameTypeStatData IncrementAmountWon(double amount)
        {
            AmountWon += amount;
            return this;
        }

        /// <summary>
        /// Adds another player's statistics in the same game type to these, filter by filter.
        /// </summary>
        public GameTypeStatData AddData(GameTypeStatData other)
        {
            foreach (var filterData in other.FiltersData)
                GetStatDataOrCreate(filterData.Key).AddData(filterData.Value);

            return IncrementHandsCount(other.HandsCount).IncrementAmountWon(other.AmountWon);
        }
    }
}
