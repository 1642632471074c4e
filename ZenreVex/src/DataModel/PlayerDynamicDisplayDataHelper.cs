using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Reads from a hand in progress what a player has done so far, for the dynamic display
    /// options of the HUD.
    /// </summary>
    public static class PlayerDynamicDisplayDataHelper
    {
        /// <summary>
        /// hitedDisplayFiltersIds are the display filters the player hit in the hand; null when
        /// none.
        /// </summary>
        public static PlayerDynamicDisplayData GetData(Hand hand, PlayerInHand player, List<int> hitedDisplayFiltersIds)
        {
            var actions = hand.StreetDatas.SelectMany(x => x.Actions).ToList();
            var hero = hand.HeroPlayer;
            var playersOnFlop = hand.GetPlayersOnStreet(Streets.Flop);

            var data = new PlayerDynamicDisplayData
            {
                Player = player.Nickname.ToNicknameRoom(hand.Room),
                HitedDisplayFiltersIds = hitedDisplayFiltersIds ?? new List<int>(),
                IsFolded = actions.Any(x => x.Nickname == player.Nickname && x.Type == ActionTypes.Fold),
                IsHeroFolded = hero != null && actions.Any(x => x.Nickname == hero.Nickname && x.Type == ActionTypes.Fold),
                IsHeadsUpOnFlop = playersOnFlop != null && playersOnFlop.Count == 2,
                CurrentStreet = hand.LastStreet,
                PlayersLeftCount = hand.PlayersLeftCount
            };

            // Raises before each of the player's preflop actions tell an open raise (none), a
            // 3-bet (one) and the calls of them.
            var raises = 0;
            var vpipedBefore = new List<PlayerInHand>();
            ActionInHand firstAction = null;
            foreach (var action in hand.StreetDatas.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.Actions))
            {
                if (action.Nickname == player.Nickname)
                {
                    if (firstAction == null)
                    {
                        firstAction = action;
                        SetEffStackAmongVpiped(data, hand, player, vpipedBefore);
                    }

                    if (action.Type == ActionTypes.Raise && raises == 0)
                        data.OpenRaisedPreflop = true;
                    if (action.Type == ActionTypes.Raise && raises == 1)
                        data.Did3betPreflop = true;
                    if (action.Type == ActionTypes.Call && raises == 1)
                        data.CalledOpenRaisePreflop = true;
                    if (action.Type == ActionTypes.Call && raises == 2)
                        data.Called3betPreflop = true;
                }
                else if (action.Type == ActionTypes.Call || action.Type == ActionTypes.Raise)
                {
                    var villain = hand.FindPlayer(action.Nickname);
                    if (villain != null && !vpipedBefore.Contains(villain))
                        vpipedBefore.Add(villain);
                }

                if (action.Type == ActionTypes.Raise)
                    raises++;
            }

            firstAction = firstAction ?? actions.FirstOrDefault(x => x.Nickname == player.Nickname);
            if (firstAction != null)
            {
                data.EffStackOnFirstActionInBB = firstAction.EffStacksizeInBB;
                data.EffStackOnFirstActionInM = firstAction.EffStacksizeInM;
            }

            return data;
        }

        /// <summary>
        /// The player's starting stack against the biggest of the villains who put money in
        /// before his first action; left null when nobody did.
        /// </summary>
        private static void SetEffStackAmongVpiped(PlayerDynamicDisplayData data, Hand hand, PlayerInHand player, List<PlayerInHand> vpipedBefore)
        {
            if (vpipedBefore.Count == 0)
                return;

            var eff = System.Math.Min(player.InitialStacksize, vpipedBefore.Max(x => x.InitialStacksize));
            data.EffStackOnFirstActionAmongVpipedInBB = hand.BBAmount > 0 ? eff / hand.BBAmount : 0;
            data.EffStackOnFirstActionAmongVpipedInM = hand.M > 0 ? eff / hand.M : 0;
        }
    }
}
