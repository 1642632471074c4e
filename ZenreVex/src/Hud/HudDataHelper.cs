/*
 * Builds the HudData a HUD draws from, in two forms: one for the start of a hand and one after
 * each action. Both take the HUD profile from the argument or from the game-type provider, log a
 * warning and return null when there is none, and demand a ReplayerViewModel when the source is
 * the replayer. The action form also runs each display filter of the profile's popup proxy through
 * a HandAnalyzer, collects the matching filter ids per nickname, and feeds those ids into each
 * player's display data. The two providers are fetched once from the Workflow container and shared
 * by every call.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Hud.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Hud
{
    public class HudDataHelper
    {
        /// <summary>
        /// Runs once before the class is first used, so every later call sees the same two
        /// providers.
        /// </summary>
        static HudDataHelper()
        {
            profileProxyProvider = global::Common.Workflow.Get<HudProfileProxyProvider>();
            ProfileForGametypeProvider = global::Common.Workflow.Get<IProfileForGametypeProvider>();
        }

        private static readonly HudProfileProxyProvider profileProxyProvider;
        /// <summary>
        /// Public and writable, so outside code can replace the provider that all later calls use.
        /// </summary>
        public static IProfileForGametypeProvider ProfileForGametypeProvider;

        /// <summary>
        /// The profile is checked before the replayer argument here, so a replayer call with no
        /// view model and no profile returns null instead of throwing. The action form checks in
        /// the opposite order.
        /// </summary>
        public static HudData GetHudDataOnHandStart(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat, SessionAdvanced logSes, List<string> playersInTableStatsMode, HudProfile hudProfile = null, ReplayerViewModel replayerHandViewModel = null)
        {
            hudProfile = hudProfile ?? ProfileForGametypeProvider.GetHudProfile(hand.GameType);
            if (hudProfile == null)
            {
                logSes.LogErrorUnqiue("HudProfile for GameTypeOption = {0} is null in the ReplayerHudController.OnHandStateChanged", null, Level.Warning);
                return null;
            }
            if (handSource == HandSources.Replayer && replayerHandViewModel == null)
                throw new InvalidOperationException("ReplayerViewModel should be specified for replayer HUD");

            // Start state carries no per-player dynamic data and no filter hits, only showdown
            // info taken from the hand.
            return new HudData
            {
                Hand = hand,
                PlayersInTableStatsMode = playersInTableStatsMode,
                GameTypeOption = hand.GameTypeOption,
                IsInitialHandState = true,
                HandSource = handSource,
                HudProfile = hudProfile,
                ReplayerViewModel = replayerHandViewModel,
                TableHwnd = hand.TableHwnd,
                TableName = hand.TableName,
                PlayerDynamicDisplayDatas = null,
                PlayerOnPrefferedSeat = playerOnPrefferedSeat ?? hand.HeroPlayer ?? hand.HeroPlayerSitOuted,
                HudPopupProxy = profileProxyProvider.GetProxy(hudProfile.Id),
                MainPopupProfile = ProfileForGametypeProvider.GetPopupProfile(hand.GameType),
                DynamicMessage = hand.DynamicMessage,
                ShowdownHudInfo = ShowdownHudInfo.FromHand(hand)
            };
        }

        public static HudData GetHudDataOnActionInHand(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat, SessionAdvanced logSes, List<string> playersInTableStatsMode, HudProfile hudProfile = null, ReplayerViewModel replayerHandViewModel = null)
        {
            // A zero handle is rejected here, whereas the start form copies it through unchecked.
            if (hand.TableHwnd == IntPtr.Zero)
                throw new InvalidOperationException("hand.TableHwnd can't be zero");

            if (handSource == HandSources.Replayer && replayerHandViewModel == null)
                throw new InvalidOperationException("ReplayerViewModel should be specified for replayer HUD");

            hudProfile = hudProfile ?? ProfileForGametypeProvider.GetHudProfile(hand.GameType);
            if (hudProfile == null)
            {
                logSes.LogErrorUnqiue("HudProfile for GameTypeOption = {0} is null in the ReplayerHudController.OnHandStateChanged", null, Level.Warning);
                return null;
            }

            var hudPopupProfileProxy = profileProxyProvider.GetProxy(hudProfile.Id);

            HandAnalyzer handAnalyzer = new HandAnalyzer(hand, new ActionHitsRanges());
            // Maps each nickname to the ids of every display filter that player matched in this
            // hand.
            var playersHitedFilters = new Dictionary<string, List<int>>();
            if (hudPopupProfileProxy != null)
            {
                foreach (var filterCheckProxy in hudPopupProfileProxy.DisplayFiltersProxies)
                {
                    var result = handAnalyzer.CheckCases(filterCheckProxy);
                    // A null result from CheckCases means no hits. Otherwise each returned
                    // nickname gets this filter's id appended; e.g. if A and B hit filter 7 and A
                    // also hits 9, the map becomes A:[7,9], B:[7].
                    result?.ForEach(x => playersHitedFilters.AddOrAddToList(x, filterCheckProxy.BaseFilter.Id));
                }
            }

            return new HudData
            {
                Hand = hand,
                PlayersInTableStatsMode = playersInTableStatsMode,
                HandSource = handSource,
                HudProfile = hudProfile,
                GameTypeOption = hand.GameTypeOption,
                TableHwnd = hand.TableHwnd,
                TableName = hand.TableName,
                ReplayerViewModel = replayerHandViewModel,
                PlayerDynamicDisplayDatas = hand.Players.Select(x => PlayerDynamicDisplayDataHelper.GetData(hand, x, playersHitedFilters.GetValue(x.Nickname))).ToList(),
                PlayerOnPrefferedSeat = playerOnPrefferedSeat ?? hand.HeroPlayer ?? hand.HeroPlayerSitOuted,
                HudPopupProxy = hudPopupProfileProxy,
                MainPopupProfile = ProfileForGametypeProvider.GetPopupProfile(hand.GameType),
                PlayersHitedFilters = playersHitedFilters,
                DynamicMessage = hand.DynamicMessage
            };
        }
    }
}
