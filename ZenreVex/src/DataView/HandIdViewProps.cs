using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A hand of a list known only by its database id until the list loads it; the player in focus
    /// is either given or, with DetectPlayerBasedOnFilter, the one who hit the filter.
    /// </summary>
    public class HandIdViewProps
    {
        public int HandId { get; set; }

        public string PlayerInFocus { get; set; }

        public bool DetectPlayerBasedOnFilter { get; set; }

        public bool DetectPlayerIfHeHitedFilterOpps { get; set; }

        public ActionTypes? DetectedByFilterPlayerHitedAction { get; set; }

        public int? DetectedByFilterPlayerPocketHandCellNmb { get; set; }

        public int FilterId { get; set; }

        public Filter CustomFilter { get; set; }

        public FilterGroup Group { get; set; }

        public IEnumerable<NoteGroup> NoteGroups { get; set; }

        public static HandIdViewPropsBuilder Create(int handId) => new HandIdViewPropsBuilder(handId);

        /// <summary>
        /// What a list shows for the hand once it is loaded: the hand seen from the detected player
        /// with DetectPlayerBasedOnFilter, from PlayerInFocus otherwise or when none is found.
        /// </summary>
        public HandViewProps ToHandViewProps(Hand hand)
        {
            return new HandViewProps
            {
                Hand = hand,
                PlayerInFocus = (DetectPlayerBasedOnFilter ? DetectPlayer(hand) : null) ?? PlayerInFocus,
                Group = Group,
                NoteGroups = NoteGroups
            };
        }

        /// <summary>
        /// The first player, in the hand's order, who hit the filter (that of FilterId, or
        /// CustomFilter when no loaded filter has that id), or only had its opportunity with
        /// DetectPlayerIfHeHitedFilterOpps; when given, his matched action must be
        /// DetectedByFilterPlayerHitedAction and his cards those of cell
        /// DetectedByFilterPlayerPocketHandCellNmb. Null when there is no filter or no such player.
        /// </summary>
        public string DetectPlayer(Hand hand)
        {
            Filter filter = FilterId.GetEntity<Filter>() ?? CustomFilter;
            if (filter == null)
                return null;

            var filterCheck = new FilterCheckProxy(filter);
            return hand.Players.FirstOrDefault(player =>
            {
                CheckFilterData checkData = filterCheck.Check(hand, player);
                return checkData != null
                    && (checkData.HitCaseOpp.Case || DetectPlayerIfHeHitedFilterOpps)
                    && (DetectedByFilterPlayerHitedAction == null || checkData.HitedActionType == DetectedByFilterPlayerHitedAction.Value)
                    && (DetectedByFilterPlayerPocketHandCellNmb == null || player.IsCardsKnown && player.PocketCards.GetPreflopCellNmb() == DetectedByFilterPlayerPocketHandCellNmb.Value);
            })?.Nickname;
        }

        public static List<HandIdViewProps> FromHandIds(IEnumerable<int> handIds, Func<HandIdViewPropsBuilder, HandIdViewPropsBuilder> build)
        {
            return handIds.Select(x => build(Create(x)).Build()).ToList();
        }
    }
}
