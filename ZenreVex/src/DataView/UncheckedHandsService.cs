using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Per-player lists of auto-imported hands not yet checked, newest first.
    /// </summary>
    public class UncheckedHandsService : IUncheckedHandsService
    {
        private readonly Dictionary<NicknameRoom, List<ParseAndProcess.Hand>> uncheckedHands = new Dictionary<NicknameRoom, List<ParseAndProcess.Hand>>();
        private readonly object objLockUncheckedHands = new object();

        /// <summary>
        /// The empty default handler lets the event be invoked without a null check.
        /// </summary>
        public event Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged = args => { };

        public UncheckedHandsService()
        {
            EventAggregator.GetEvent<Import.HandAutoImported>().Subscribe(AddHandToUnchecked);
        }

        public int GetUncheckedHandsCount(NicknameRoom player)
        {
            var hands = uncheckedHands.GetValue(player);
            return hands?.Count ?? 0;
        }

        public IEnumerable<ParseAndProcess.Hand> GetUncheckedHands(NicknameRoom player)
        {
            return uncheckedHands.GetValue(player);
        }

        public void SetAllHandsChecked(NicknameRoom player)
        {
            lock (objLockUncheckedHands)
            {
                var uncheckedList = uncheckedHands.GetValue(player);
                if (uncheckedList != null)
                {
                    uncheckedList.Clear();
                    // Fires only when the player already had a list. The emptied list stays in the
                    // dictionary.
                    TriggerUncheckedCountChanged(player, 0);
                }
            }
        }

        private void AddHandToUnchecked(ParseAndProcess.Hand hand)
        {
            if (hand == null || !hand.HasHero)
            {
                return;
            }

            // While auto-import is stopped, only PokerMaster hands are still tracked.
            if (!Import.AutoImportWorker.IsStarted && hand.Room != Rooms.PokerMaster)
            {
                return;
            }

            // Hands whose final pot is below the configured size in big blinds are not tracked.
            if (hand.FinalPotSizeInBB < ConfigNotesIcon.I.MinPotSizeToShowInBB)
            {
                return;
            }

            lock (objLockUncheckedHands)
            {
                foreach (var playerInHand in hand.Players)
                {
                    NicknameRoom player = new NicknameRoom() { Nickname = playerInHand.Nickname, Room = hand.Room };
                    // Players with known cards are always added. Others are added only when they
                    // put money in voluntarily and the showdown-only option is off.
                    if (playerInHand.IsCardsKnown)
                    {
                        AddToUnchecked(hand, player);
                        continue;
                    }
                    else
                    {
                        if(ConfigNotesIcon.I.ToShowOnlyWithShowdown)
                            continue;
                    }

                    if (playerInHand.DidVpip)
                    {
                        AddToUnchecked(hand, player);
                    }
                }
            }
        }

        public void AddToUnchecked(ParseAndProcess.Hand hand, NicknameRoom player)
        {
            if (hand == null)
                return;

            lock (objLockUncheckedHands)
            {
                // A hand already listed for this player is skipped, and no event is raised.
                if (uncheckedHands.ContainsKey(player) &&
                    uncheckedHands[player].Any(x => x.GameNumber == hand.GameNumber ||
                                                    (hand.IsDynamic && x.IsDynamic && hand.GameNumber == x.GameNumber)))
                {
                    return;
                }

                // Inserting at index 0 keeps the newest hand first.
                uncheckedHands.AddOrInsertToList(player, 0, hand);
                TriggerUncheckedCountChanged(player, uncheckedHands.GetValue(player).Count);
            }
        }

        private void TriggerUncheckedCountChanged(NicknameRoom player, int count)
        {
            UncheckedHandsCountChanged(new UncheckedHandsCountChangedEventArgs() { Player = player, UncheckedHandsCount = count });
            // Direct subscribers and aggregator subscribers each get their own args instance.
            EventAggregator.GetEvent<UncheckedHandsCountChanged>().Publish(new UncheckedHandsCountChangedEventArgs() { Player = player, UncheckedHandsCount = count });
        }
    }
}
