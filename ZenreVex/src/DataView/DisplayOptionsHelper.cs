/*
 * Decides whether a set of display options applies to a player, in stages built from chains of
 * early-return checks. HitsOnHandStart runs HitsInitialOptions, which checks hand and player facts
 * known when a hand starts. HitsInitialOptionsBasedOnPreviousHand runs a similar set of checks
 * against estimated next-hand positions and stacks. HitsDynamicOptions checks state that changes
 * during play, such as hit filter ids, folds, preflop actions and street. Both initial checkers
 * call HitsOpportunities for the opportunity count from game-type stats. The only shared state
 * read is the global ConfigHudGeneral.I setting in HitsDynamicOptions.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class DisplayOptionsHelper
    {
        /// <summary>
        /// Returns true only when the initial options pass, the options have no filters to hit,
        /// CanHitOnHandStart allows it and the players-left count is in range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsOnHandStart(Hand hand, PlayerInHand player, PlayerInHand hero,
            DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Options with any FiltersToHit never pass here. Their filter ids are matched against
            // hit data in HitsDynamicOptions.
            if (displayOptions.FiltersToHit.Count != 0 ||
                !HitsInitialOptions(hand, player, hero, displayOptions, playerHandsCount, playerIsFish, gameTypeStatData, contextFilterId) ||
                !displayOptions.CanHitOnHandStart())
            {
                return false;
            }

            return displayOptions.PlayersLeftRange.Contains(hand.PlayersLeftCount);
        }

        /// <summary>
        /// Returns true only if every range and flag in the options accepts this hand, player and
        /// hero. A missing hero fails any check that needs one, but passes checks whose range is
        /// unbounded (IsZeroToInf).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsInitialOptions(Hand hand, PlayerInHand player, PlayerInHand hero,
            DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            if (displayOptions.IsIgnored || !displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount) ||
                !displayOptions.BBRange.Contains(hand.BBAmount))
            {
                return false;
            }

            // Position filters are bit masks, so a position passes when it shares a bit with the
            // mask. The hero check passes when a hero exists whose position shares a bit with
            // HerosPosition, or when there is no hero (or it is sitting out) and HerosPosition is
            // the full mask of all eleven listed positions. Example: HerosPosition BTN|CO with no
            // hero fails.
            if ((displayOptions.Position & player.Position) <= 0 ||
                !((hero == null || hero.IsSittingOut) && displayOptions.HerosPosition == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) ||
                  hero != null && (displayOptions.HerosPosition & hero.Position) > 0) ||
                !displayOptions.InitialStacksizeInMRange.Contains(player.InitialStacksizeInM))
            {
                return false;
            }

            if (!displayOptions.InitialStacksizeInBBRange.Contains(player.InitialStacksizeInBB) ||
                !displayOptions.EffInitialStacksizeInMRange.Contains(player.EffInitialStacksizeInM) ||
                !displayOptions.EffInitialStacksizeInBBRange.Contains(player.EffInitialStacksizeInBB) ||
                !displayOptions.EffInitialStackAmongNextPlayersInBB.Contains(player.EffStackAmongNextPlayersInBB) ||
                !displayOptions.EffInitialStackAmongNextPlayersInM.Contains(player.EffStackAmongNextPlayersInM) ||
                !displayOptions.HandsRange.Contains(playerHandsCount))
            {
                return false;
            }

            // In-position and out-of-position checks both need a hero, so with no hero, setting
            // either flag rejects the player.
            if (displayOptions.IsInPositionToHero &&
                (hero == null || !player.Position.IsInPosition(hero.Position, hand.ActivePlayersCount, hand.HasStraddle)))
            {
                return false;
            }

            if (displayOptions.IsOutOfPositionToHero &&
                (hero == null || player.Position.IsInPosition(hero.Position, hand.ActivePlayersCount, hand.HasStraddle)))
            {
                return false;
            }

            // IsReg rejects fish and IsFish rejects non-fish, so with both flags set no player
            // passes.
            if (displayOptions.IsReg && playerIsFish || displayOptions.IsFish && !playerIsFish)
            {
                return false;
            }

            // With a hero, the hero's BB stack must be in range. Without one, only an unbounded
            // range passes.
            if (hero != null
                ? !displayOptions.HerosInitialStacksizeInBBRange.Contains(hero.InitialStacksizeInBB)
                : !displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf)
            {
                return false;
            }

            // Applies the same hero-stack rule in M, then the preflop in-position check, where
            // ActsLastPreflop(hasStraddle, player, hero) must hold for the player.
            if ((hero == null || !displayOptions.HerosInitialStacksizeInMRange.Contains(hero.InitialStacksizeInM)) &&
                (hero != null || !displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf) ||
                (displayOptions.IsInPositionToHeroPreflop && (hero == null || !StraddleHelper.ActsLastPreflop(hand.HasStraddle, player, hero))))
            {
                return false;
            }

            // Out of position preflop swaps the arguments, so the hero must be the one acting last
            // preflop.
            if (displayOptions.IsOutOfPositionToHeroPreflop)
            {
                if (hero == null)
                {
                    return false;
                }

                if (!StraddleHelper.ActsLastPreflop(hand.HasStraddle, hero, player))
                {
                    return false;
                }
            }

            if (displayOptions.IsZoom && !hand.IsZoom)
            {
                return false;
            }

            if (displayOptions.IsPacific && hand.Room != Rooms.Pacific)
            {
                return false;
            }

            // The opportunity check uses the options' own filter id or the context filter id; see
            // HitsOpportunities.
            if (!displayOptions.Ante.Contains(hand.Ante) || !HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId))
            {
                return false;
            }

            // The effective stack against the hero is the smaller of the two initial stacks.
            // Example: player 40 BB and hero 25 BB checks 25. An unbounded range skips this check,
            // even with no hero.
            if (!displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf &&
                (hero == null || !displayOptions.EffInitialStackVsHeroInBB.Contains(Math.Min(player.InitialStacksizeInBB, hero.InitialStacksizeInBB))))
            {
                return false;
            }

            if (!displayOptions.EffInitialStackVsHeroInM.IsZeroToInf &&
                (hero == null || !displayOptions.EffInitialStackVsHeroInM.Contains(Math.Min(player.InitialStacksizeInM, hero.InitialStacksizeInM))))
            {
                return false;
            }

            // A null IncludingRooms or ExcludingRooms list puts no limit on rooms.
            if (!displayOptions.Chipsum.Contains(hand.Chipsum) ||
                displayOptions.IncludingRooms != null && !displayOptions.IncludingRooms.Contains(hand.Room))
            {
                return false;
            }

            if (displayOptions.ExcludingRooms != null && displayOptions.ExcludingRooms.Contains(hand.Room))
            {
                return false;
            }

            if (displayOptions.IsNotPacific && hand.Room == Rooms.Pacific)
            {
                return false;
            }

            // The first-action stack filter passes when it is unbounded, or when the player is
            // first to act and its effective initial stack (BB or M, per
            // IsEffStackOnFirstActionInBB) is in range. Each straddle flag nested below must then
            // be satisfied.
            if (displayOptions.EffStackOnFirstActionRange.IsZeroToInf || (player.IsFirstToActInHand && displayOptions.EffStackOnFirstActionRange.Contains(displayOptions.IsEffStackOnFirstActionInBB ? player.EffInitialStacksizeInBB : player.EffInitialStacksizeInM)))
            {
                if (!displayOptions.PlayerPostedStraddle || player.PostedStraddle)
                {
                    // HeroPostedStraddle needs a straddler in the hand who is the hero.
                    if (!displayOptions.HeroPostedStraddle || (hand.PlayerOnStraddle != null && hand.PlayerOnStraddle.IsHero))
                    {
                        if (!displayOptions.HandHasStraddle || hand.HasStraddle)
                        {
                            if (!displayOptions.HandHasNotStraddle || !hand.HasStraddle)
                            {
                                if (!displayOptions.PlayerNotPostedStraddle || !player.PostedStraddle)
                                {
                                    // The hero must not be the straddler; a hand without a
                                    // straddle passes.
                                    if (displayOptions.HeroNotPostedStraddle)
                                    {
                                        if (hand.PlayerOnStraddle != null)
                                        {
                                            return !hand.PlayerOnStraddle.IsHero;
                                        }

                                        return true;
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            // Reached when the first-action stack check or any set straddle flag fails.
            return false;
        }

        /// <summary>
        /// Evaluates start-of-hand options from estimates of the player's and hero's next-hand
        /// position and initial stack. Estimated stacks are turned into BB and M using this hand's
        /// BBAmount and M. Compared with HitsInitialOptions, it skips the players-left,
        /// among-next-players stack, first-action stack and straddle filters. It also judges
        /// preflop position by comparing Positions values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsInitialOptionsBasedOnPreviousHand(Hand hand, PlayerInHand player, PlayerInHand hero, 
            DisplayOptions displayOptions, int handsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Options with filters to hit, or that CanHitOnHandStart refuses, fail here.
            // CanHitOnHandStart is also the final return value.
            if (!displayOptions.CanHitOnHandStart() || displayOptions.IsIgnored || displayOptions.FiltersToHit.Count != 0 ||
                !displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount) ||
                !displayOptions.BBRange.Contains(hand.BBAmount) ||
                (displayOptions.Position & player.EstimatedPositionInNextHand) <= 0)
            {
                return false;
            }

            // Unlike HitsInitialOptions, a hero who is sitting out is still matched by estimated
            // position. With no hero, only the full position mask passes.
            if (hero == null
                ? displayOptions.HerosPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)
                : (displayOptions.HerosPosition & hero.EstimatedPositionInNextHand) <= 0)
            {
                return false;
            }

            // Each estimated stack is divided by M or BBAmount and passed through RoundDeviation.
            // Example: an estimated 3000 chips with BBAmount 100 is checked as 30 BB. For
            // effective stack against the hero, the smaller of the two estimated stacks is
            // divided.
            if (!displayOptions.InitialStacksizeInMRange.Contains((player.EstimatedInitialStackInNextHand /
                                                                  hand.M).RoundDeviation()) ||
                !displayOptions.InitialStacksizeInBBRange.Contains((player.EstimatedInitialStackInNextHand / 
                                                                   hand.BBAmount).RoundDeviation()) ||
                !displayOptions.EffInitialStacksizeInBBRange.Contains((player.EstimatedEffInitialStackInNextHand /
                                                                      hand.BBAmount).RoundDeviation()) ||
                !displayOptions.EffInitialStacksizeInMRange.Contains((player.EstimatedEffInitialStackInNextHand /
                                                                     hand.M).RoundDeviation()) ||
                !displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf &&
                (hero == null || !displayOptions.EffInitialStackVsHeroInBB.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) / 
                                                                                    hand.BBAmount).RoundDeviation())) ||
                !displayOptions.EffInitialStackVsHeroInM.IsZeroToInf &&
                (hero == null || !displayOptions.EffInitialStackVsHeroInM.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) /
                                                                                   hand.M).RoundDeviation())))
            {
                return false;
            }

            // An unbounded hero stack range passes even with no hero. A bounded one needs a hero
            // whose converted estimated stack is in range.
            if (!displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf &&
                (hero == null || !displayOptions.HerosInitialStacksizeInBBRange.Contains(
                    (hero.EstimatedInitialStackInNextHand / hand.BBAmount).RoundDeviation())))
            {
                return false;
            }

            if (!displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf &&
                (hero == null || !displayOptions.HerosInitialStacksizeInMRange.Contains((hero.EstimatedInitialStackInNextHand / hand.M).RoundDeviation())) ||
                !displayOptions.HandsRange.Contains(handsCount))
            {
                return false;
            }

            // Uses EstimatedActivePlayersCountInNextHand, but the straddle flag is this hand's
            // HasStraddle.
            if (displayOptions.IsInPositionToHero && (hero == null ||
                 !player.EstimatedPositionInNextHand.IsInPosition(hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand, hand.HasStraddle)))
            {
                return false;
            }

            if (displayOptions.IsOutOfPositionToHero && (hero == null || 
                player.EstimatedPositionInNextHand.IsInPosition(hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand, hand.HasStraddle)))
            {
                return false;
            }

            if (displayOptions.IsReg && playerIsFish || displayOptions.IsFish && !playerIsFish)
            {
                return false;
            }

            // Preflop position compares Positions values directly: in-position needs the player's
            // value strictly below the hero's, and out-of-position needs it strictly above. Equal
            // values fail both.
            if (displayOptions.IsInPositionToHeroPreflop && (hero == null || player.EstimatedPositionInNextHand >= hero.EstimatedPositionInNextHand))
            {
                return false;
            }

            if (displayOptions.IsOutOfPositionToHeroPreflop)
            {
                if (hero == null || player.EstimatedPositionInNextHand <= hero.EstimatedPositionInNextHand)
                {
                    return false;
                }
            }

            if (displayOptions.IsZoom && !hand.IsZoom)
            {
                return false;
            }

            if (displayOptions.IsPacific && hand.Room != Rooms.Pacific)
            {
                return false;
            }

            if (!displayOptions.Ante.Contains(hand.Ante))
            {
                return false;
            }

            if (!HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId) || !displayOptions.Chipsum.Contains(hand.Chipsum))
            {
                return false;
            }

            if (displayOptions.IncludingRooms != null && !displayOptions.IncludingRooms.Contains(hand.Room) || displayOptions.ExcludingRooms != null && displayOptions.ExcludingRooms.Contains(hand.Room)) 
            {
                return false;
            }

            if (displayOptions.IsNotPacific && hand.Room == Rooms.Pacific)
            {
                return false;
            }

            return displayOptions.CanHitOnHandStart();
        }

        /// <summary>
        /// Checks options against per-player data gathered during the hand. Null options impose
        /// nothing and pass, while null data fails any non-null options.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsDynamicOptions(DisplayOptions options, PlayerDynamicDisplayData data)
        {
            if (options == null)
            {
                return true;
            }

            if (options.IsIgnored || data == null)
            {
                return false;
            }

            // In OR mode at least one required filter id must have been hit, and otherwise all
            // must have been. Example: FiltersToHit {3,5} with hit ids {5} passes OR and fails
            // AND.
            if (options.FiltersToHit.Count > 0)
            {
                if (options.IsIncludingFiltersOR)
                {
                    if (!options.FiltersToHit.Any(x => data.HitedDisplayFiltersIds.Contains(x)))
                    {
                        return false;
                    }
                }
                else if (!options.FiltersToHit.All(x => data.HitedDisplayFiltersIds.Contains(x)))
                {
                    return false;
                }
            }

            // In OR mode any hit excluded id rejects, while in AND mode the player is rejected
            // only when all excluded ids were hit. Example: {3,5} with hit ids {5} rejects under
            // OR and passes under AND.
            if (options.ExcludingFilters.Count > 0)
            {
                if (options.IsExcludingFiltersOR)
                {
                    if (options.ExcludingFilters.Any(x => data.HitedDisplayFiltersIds.Contains(x)))
                    {
                        return false;
                    }
                }
                else if (options.ExcludingFilters.All(x => data.HitedDisplayFiltersIds.Contains(x)))
                {
                    return false;
                }
            }

            // A folded player is hidden if either these options or the global HUD setting asks for
            // it.
            if ((options.HideWhenPlayerFolded || ConfigHudGeneral.I.HideHudIfFolded) && data.IsFolded)
            {
                return false;
            }

            if (options.IsPlayerDid3bet && !data.Did3betPreflop)
            {
                return false;
            }

            if (options.IsPlayerDidCall3bet && !data.Called3betPreflop)
            {
                return false;
            }

            if (options.IsPlayerDidCallOpenRaise && !data.CalledOpenRaisePreflop)
            {
                return false;
            }

            if (options.IsPlayerDidOpenRaise && !data.OpenRaisedPreflop || options.IsHuOnFlop && !data.IsHeadsUpOnFlop)
            {
                return false;
            }

            // A street other than the four listed is not rejected by these flags.
            if (!options.ShowOnPreflop && data.CurrentStreet == Streets.Preflop)
            {
                return false;
            }

            if (!options.ShowOnFlop && data.CurrentStreet == Streets.Flop ||
                !options.ShowOnTurn && data.CurrentStreet == Streets.Turn ||
                !options.ShowOnRiver && data.CurrentStreet == Streets.River)
            {
                return false;
            }

            // A players-left range of 2 to 10 is skipped. A bounded first-action range needs
            // EffStackOnFirstActionInBB to have a value, even when the M value is the one
            // compared. HasValue is tested only on the BB value.
            if (!options.PlayersLeftRange.IsFrom2To10 && !options.PlayersLeftRange.Contains(data.PlayersLeftCount) ||
                !options.EffStackOnFirstActionRange.IsZeroToInf && (!data.EffStackOnFirstActionInBB.HasValue || !options.EffStackOnFirstActionRange.Contains(
                     options.IsEffStackOnFirstActionInBB ? data.EffStackOnFirstActionInBB.Value : data.EffStackOnFirstActionInM.Value)))
            {
                return false;
            }

            // This range is the last check, so an unbounded one passes and a bounded one decides
            // the result. It follows the same BB-presence rule as the first-action range.
            if (options.EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
            {
                return true;
            }

            if (!data.EffStackOnFirstActionAmongVpipedInBB.HasValue)
            {
                return false;
            }

            return options.EffStackOnFirstActionAmongVpipedRange.Contains(options.IsEffStackOnFirstActionAmongVpipedInBB ? data.EffStackOnFirstActionAmongVpipedInBB.Value : data.EffStackOnFirstActionAmongVpipedInM.Value);
        }

        /// <summary>
        /// Passes when neither the options nor the context give a filter id, or when the
        /// opportunities range is unbounded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsOpportunities(this DisplayOptions displayOptions, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            if (displayOptions.OpportuniesFilterId == 0 && contextFilterId == 0 || displayOptions.Opportunities.IsZeroToInf)
            {
                return true;
            }

            // With no game-type stats, the opportunity count is taken as zero.
            if (gameTypeStatData == null)
            {
                return displayOptions.Opportunities.Contains(0);
            }

            // The options' own filter id takes precedence, and the context id is used only when
            // the options' id is 0. Example: an OpportuniesFilterId of 0 with contextFilterId 12
            // looks up GetOpportunities(12).
            return displayOptions.Opportunities.Contains(gameTypeStatData.GetOpportunities(displayOptions.OpportuniesFilterId == 0 ? contextFilterId : displayOptions.OpportuniesFilterId) );
        }
    }
}
