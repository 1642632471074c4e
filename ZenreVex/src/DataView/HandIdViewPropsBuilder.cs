/*
 * Builds a HandIdViewProps through chained calls. Each call sets one property on a single instance
 * made with the hand id and returns the builder. Build hands out that same instance, and
 * HandIdViewProps.Create and FromHandIds start from this builder.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class HandIdViewPropsBuilder
    {
        /// <summary>
        /// One instance lasts for the builder's whole life. Build returns this instance itself, so
        /// calls made after Build still change the props already handed out.
        /// </summary>
        private readonly HandIdViewProps props;

        public HandIdViewPropsBuilder(int handId)
        {
            props = new HandIdViewProps { HandId = handId };
        }

        public HandIdViewPropsBuilder Player(string nickname)
        {
            props.PlayerInFocus = nickname;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerBasedOnFilter(bool detect)
        {
            props.DetectPlayerBasedOnFilter = detect;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerIfHeHitedFilterOpps(bool detect)
        {
            props.DetectPlayerIfHeHitedFilterOpps = detect;
            return this;
        }

        /// <summary>
        /// Null, the same as never calling this, lets the detected player's matched action be any
        /// action.
        /// </summary>
        public HandIdViewPropsBuilder DetectedByFilterPlayerHitedAction(ActionTypes? action)
        {
            props.DetectedByFilterPlayerHitedAction = action;
            return this;
        }

        /// <summary>
        /// Call this only to restrict the cards. If it is never called, the cell stays null and any
        /// cards pass.
        /// </summary>
        public HandIdViewPropsBuilder DetectedByFilterPlayerPocketHandCellNmb(int cellNmb)
        {
            props.DetectedByFilterPlayerPocketHandCellNmb = cellNmb;
            return this;
        }

        public HandIdViewPropsBuilder Filter(int filterId)
        {
            props.FilterId = filterId;
            return this;
        }

        public HandIdViewPropsBuilder CustomFilter(Filter filter)
        {
            props.CustomFilter = filter;
            return this;
        }

        public HandIdViewPropsBuilder Group(FilterGroup group)
        {
            props.Group = group;
            return this;
        }

        public HandIdViewPropsBuilder NoteGroups(IEnumerable<NoteGroup> noteGroups)
        {
            props.NoteGroups = noteGroups;
            return this;
        }

        public HandIdViewProps Build() => props;
    }
}
