using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Passes a change of one player's data to the subscribers of that player, data id and game
    /// type.
    /// </summary>
    public class PlayerDataEventAggregator<T>
    {
        private readonly Dictionary<NicknameRoom, List<Tuple<int, GameType, Action<T>>>> subscriptions =
            new Dictionary<NicknameRoom, List<Tuple<int, GameType, Action<T>>>>();

        public void Subscribe(int dataId, NicknameRoom player, GameType gameType, Action<T> action)
        {
            lock (subscriptions)
                subscriptions.GetOrCreate(player).Add(Tuple.Create(dataId, gameType, action));
        }

        public void Unsubscribe(int dataId, NicknameRoom player, GameType gameType, Action<T> action)
        {
            lock (subscriptions)
                subscriptions.GetValue(player)?.RemoveAll(x => x.Item1 == dataId && IsSameGameType(x.Item2, gameType) && x.Item3 == action);
        }

        /// <summary>
        /// Calls, on the calling thread, the actions subscribed with the same player, data id and
        /// game type (null matches only null).
        /// </summary>
        public void OnDataChanged(NicknameRoom player, int dataId, GameType gameType, T data)
        {
            List<Action<T>> actions;
            lock (subscriptions)
                actions = subscriptions.GetValue(player)?.Where(x => x.Item1 == dataId && IsSameGameType(x.Item2, gameType)).Select(x => x.Item3).ToList();
            actions?.ForEach(x => x(data));
        }

        private static bool IsSameGameType(GameType gameType1, GameType gameType2)
        {
            return gameType1 == null || gameType2 == null ? gameType1 == gameType2 : gameType1.Equals(gameType2);
        }
    }
}
