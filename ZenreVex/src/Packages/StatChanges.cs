/*
 * Applies a set of optional overrides to a Filter: preflop positions for the player and villain
 * actions, a caller-supplied callback, and changes to the filter's name. ApplyToFilter runs these
 * steps in a fixed order, so each later name change builds on the earlier ones.
 */
using System;
using System.Linq;
using ZenreVex.Model;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatChanges
    {
        public Positions? PlayerPositions;
        public Positions? VillainPositions;

        public Common.Range PlayerStackRange;
        public Common.Range VillainStackRange;

        public Common.Range PlayerEffectiveStackRange;
        public Common.Range VillainEffectiveStackRange;

        public Action<Filter> ActionOnFilter;

        public double? BetSizingLeft;
        public double? BetSizingRight;
        public string Parameter;
        public string Name;
        
        public void ApplyToFilter(Filter filter)
        {
            if (PlayerPositions.HasValue)
            {
                filter.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (int) PlayerPositions.Value);
                // Once the player's position is stored in the hand options, every preflop player
                // action is set to accept all of the listed positions.
                filter.GetAllPlayerActions(Streets.Preflop).ForEach(a => a.Positions =
                    Positions.Straddle | 
                    Positions.UTG | Positions.UTG1 | Positions.UTG2 | 
                    Positions.MP | Positions.MP1 | Positions.MP2 | 
                    Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
            }

            if (VillainPositions.HasValue)
            {
                filter.GetAllActions(Streets.Preflop).Where(x => x.IsVillainsAction).ForEach(a => a.Positions = VillainPositions.Value);
                filter.GetFirstActions(x => x.IsVillainsAction, Streets.Preflop).ForEach(a => a.Positions = VillainPositions.Value);
            }

            // Only one of these naming helpers runs, and the combined form is used when both
            // positions are set.
            if (PlayerPositions.HasValue && VillainPositions.HasValue)
                filter.Name = PackageNameHelper.SetPositionsVsPositions(PlayerPositions.Value, VillainPositions.Value, filter.Name);
            else if (PlayerPositions.HasValue)
                filter.Name = PackageNameHelper.SetPositions(PlayerPositions.Value, filter.Name);
            else if(VillainPositions.HasValue)
                filter.Name = PackageNameHelper.SetVsPositions(VillainPositions.Value, filter.Name);

            // The callback runs after the position changes and naming, but before the bet-sizing
            // and parameter naming.
            ActionOnFilter?.Invoke(filter);

            if (BetSizingLeft.HasValue || BetSizingRight.HasValue)
                filter.Name = PackageNameHelper.SetBetSizingInBB(BetSizingLeft ?? 0, BetSizingRight ?? double.PositiveInfinity, filter.Name);

            if (Parameter != null)
                filter.Name = PackageNameHelper.AddParameter(filter.Name, Parameter);

            // This runs last, so a set Name replaces every name change made above.
            if (Name != null)
                filter.Name = Name;
        }
    }
}
