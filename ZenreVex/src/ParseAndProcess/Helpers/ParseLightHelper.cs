using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Helpers
{
    /// <summary>
    /// Light parse of a hand history for the import. Only PokerStars histories have a parser; a
    /// history of another room gives null, so a file of such a room imports nothing.
    /// </summary>
    public static class ParseLightHelper
    {
        /// <summary>
        /// The room is recognized from the history; null when no parser knows it or parsing fails.
        /// </summary>
        public static HandLightParseResult ParseLightOrCatch(string hh)
        {
            return PokerStarsHandParser.IsPokerStarsHand(hh) ? ParseLightOrCatch(hh, Rooms.PokerStars) : null;
        }

        /// <summary>
        /// Null when the room has no parser or parsing fails; failures are logged.
        /// </summary>
        public static HandLightParseResult ParseLightOrCatch(string hh, Rooms room)
        {
            if (room != Rooms.PokerStars || !PokerStarsHandParser.IsPokerStarsHand(hh))
                return null;

            try
            {
                return ParseLight(new PokerStarsHandParser().Parse(hh), hh);
            }
            catch (Exception ex)
            {
                LogSessions.Import?.LogExceptionUnique("in ParseLightHelper.ParseLightOrCatch", ex, null, Gurock.SmartInspect.Level.Warning);
                return null;
            }
        }

        private static HandLightParseResult ParseLight(Hand hand, string hh)
        {
            var result = new HandLightParseResult
            {
                Room = hand.Room,
                GameNumber = hand.GameNumber,
                DatePlayed = hand.DatePlayed,
                HH = hh,
            };

            List<ActionInHand> preflop = hand.StreetDatas
                .Where(x => x.Street == Streets.Preflop)
                .SelectMany(x => x.Actions)
                .ToList();

            var seen = new Dictionary<string, PlayerLightParseData>();
            int raises = 0;
            foreach (ActionInHand action in preflop)
            {
                if (!seen.TryGetValue(action.Nickname, out PlayerLightParseData data))
                {
                    seen.Add(action.Nickname, data = new PlayerLightParseData
                    {
                        Nickname = action.Nickname,
                        HadVpipOpp = true,
                        HadLimpOpp = raises == 0,
                        DidLimp = raises == 0 && action.Type == ActionTypes.Call,
                    });
                }

                if (action.Type == ActionTypes.Call || action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise)
                    data.DidVpip = true;
                if (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise)
                {
                    data.DidPfr = true;
                    raises++;
                }
            }

            // Players who posted but never acted preflop (a big blind in a walk) had no choice.
            foreach (PlayerInHand player in hand.Players)
            {
                if (seen.TryGetValue(player.Nickname, out PlayerLightParseData data))
                    result.PlayersParseData.Add(data);
                else if (player.PostedSmallBlindFirst || player.PostedBigBlindFirst || player.PostedStraddle
                         || player.PostedSmallBlindOutOfQueue || player.PostedBigBlindOutOfQueue)
                    result.PlayersParseData.Add(new PlayerLightParseData { Nickname = player.Nickname });
            }

            return result;
        }
    }
}
