using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// The hand counts that the HUD's hands counter cells show.
    /// </summary>
    public class HandsCounterDataProvider
    {
        private readonly Dictionary<NicknameRoom, int> handsCounts = new Dictionary<NicknameRoom, int>();

        /// <summary>
        /// Raised with the player and his new count when an auto-imported hand adds to a count
        /// already read.
        /// </summary>
        public event Action<NicknameRoom, int> HandsCountChanged = (player, count) => { };

        public HandsCounterDataProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        /// <summary>
        /// The number of stored hands of the player's room he is seated in. It is read from the
        /// database the first time and counted on from the hands auto-imported since.
        /// </summary>
        public int GetHandsCount(NicknameRoom player)
        {
            lock (handsCounts)
            {
                if (handsCounts.TryGetValue(player, out int count))
                    return count;
            }

            // A seat line of the history reads "Seat 3: nickname (...".
            int stored = "SELECT count(*) FROM hands WHERE room_id = :room_id AND strpos(hh, :seat) > 0".ExecuteInt(
                new NpgsqlParameter("room_id", NpgsqlDbType.Smallint) { Value = (short)player.Room },
                new NpgsqlParameter("seat", NpgsqlDbType.Text) { Value = ": " + player.Nickname + " (" });

            lock (handsCounts)
            {
                if (!handsCounts.TryGetValue(player, out int count))
                    handsCounts.Add(player, count = stored);
                return count;
            }
        }

        private void OnHandAutoImported(Hand hand)
        {
            var changed = new List<KeyValuePair<NicknameRoom, int>>();
            lock (handsCounts)
            {
                foreach (var playerInHand in hand.Players)
                {
                    var player = playerInHand.Nickname.ToNicknameRoom(hand.Room);
                    if (handsCounts.TryGetValue(player, out int count))
                    {
                        handsCounts[player] = ++count;
                        changed.Add(new KeyValuePair<NicknameRoom, int>(player, count));
                    }
                }
            }

            changed.ForEach(x => HandsCountChanged(x.Key, x.Value));
        }
    }
}
