/*
 * Collects, for one preflop range group, the preflop hand numbers that fall into it as a range and
 * the ids of the matching played hands. HandsCount counts those played hand ids, not range cells.
 */
namespace ZenreVex.DataModel
{
    using System.Collections.Generic;

    using Model;
    using Poker.Entities;

    public class PreflopRangeGroupData
    {
        public PreflopRangeGroup Group;

        public PreflopRangeHoldem IntersectionRange;

        public List<int> HandIds { get; set; }

        public int HandsCount => this.HandIds.Count;

        public PreflopRangeGroupData(PreflopRangeGroup group)
        {
            this.Group = group;
            this.IntersectionRange = new PreflopRangeHoldem();
            this.HandIds = new List<int>();
        }

        public void AddPreflopHand(int handNumber, int handId)
        {
            // The hand number goes into the intersection range and the played hand id is appended
            // to HandIds, so the two grow together.
            this.IntersectionRange.AddHandNumber(handNumber);
            this.HandIds.Add(handId);
        }

        /// <summary>
        /// Bulk form: one preflop hand number joins the range and all of its played hand ids are
        /// appended as given, with no duplicate check.
        /// </summary>
        public void AddPreflopHand(int preflopHandNumber, List<int> handIds)
        {
            this.IntersectionRange.AddHandNumber(preflopHandNumber);
            this.HandIds.AddRange(handIds);
        }
    }
}
