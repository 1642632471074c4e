/*
 * Keeps, for each player and room, the auto-imported hands in which that player's cards are known,
 * newest first, and gives out the first few on request. Hands arrive through the HandAutoImported
 * subscription, and reads and inserts take the same lock on the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class LastHandsProvider : ILastHandsProvider
    {
        private readonly Dictionary<NicknameRoom, List<Hand>> handsKnownCards = new Dictionary<NicknameRoom, List<Hand>>();

        public LastHandsProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        /// <summary>
        /// The player's last auto-imported hands in which his cards are known, newest first.
        /// </summary>
        public IEnumerable<Hand> GetLastHandsKnownCards(NicknameRoom player, int count)
        {
            // ToList runs inside the lock, so the caller gets a snapshot that later inserts do not
            // change.
            lock (handsKnownCards)
                return handsKnownCards.GetValue(player)?.Take(count).ToList();
        }

        private void OnHandAutoImported(Hand hand)
        {
            lock (handsKnownCards)
            {
                // Inserting at index 0 keeps each list newest first.
                foreach (var playerInHand in hand.Players.Where(x => x.IsCardsKnown))
                    handsKnownCards.AddOrInsertToList(playerInHand.Nickname.ToNicknameRoom(hand.Room), 0, hand);
            }
        }
    }
}
