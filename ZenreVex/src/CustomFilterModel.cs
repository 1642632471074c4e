/*
 * Plain data holders: one pairs a nickname with the filter numbers it matched, the other holds one
 * street's filter state, with separate action lists for the case and opponents.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class PlayersHitedFilters
    {
        public string Nickname;
        public List<int> HitedFilters;

        public PlayersHitedFilters(string nickname, List<int> hitedFilters)
        {
            // This list is replaced below, so HitedFilters is the caller's own list, or null if
            // null is passed.
            HitedFilters = new List<int>();

            Nickname = nickname;
            HitedFilters = hitedFilters;
        }
    }

    public class StreetInFilter
    {
        public Streets Street;
        public bool IsLastStreet;
        public bool HasAction;
        public StreetDetails StreetDetails;
        public List<ActionInFilterRow> ActionsCase;
        public List<ActionInFilterRow> ActionsOpp;

        public List<string> HitActionHashes;
        public List<string> OppActionHashes;
        public bool CheckOppsIsNotRequired;
    }
}
