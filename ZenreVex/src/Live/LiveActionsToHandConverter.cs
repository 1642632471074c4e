/*
 * Builds a processed Hand from a list of live hand actions. It starts from the hand's start data
 * with an open preflop street, then reads the actions in order: a deal opens a new street, a
 * betting action goes to the current street, and shown cards set a seat's pocket cards. The hand
 * is then processed with the registered IRegHelper, or with RegHelper_EveryoneFish when none is
 * registered.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using JalriVo;
using JalriVo.LiveActions;

namespace ZenreVex.Live
{
	public class LiveActionsToHandConverter : IConverter<LiveHandActions, Hand>, ILiveHandActionsConverter
	{
		public Hand Convert(LiveHandActions liveHandActions)
		{
			if (liveHandActions == null)
				throw new ArgumentNullException("liveHandActions");

			liveHandActions.Verify();

			StreetData sd = null;
			StartHandLive sh = null;


			Hand h = Hand.FromStartHandLive(sh = liveHandActions.StartHandLive);

			// Actions before the first deal belong to preflop. Each deal replaces the current
			// street, so betting actions always go to the street dealt most recently.
			sd = new StreetData { Street = Streets.Preflop };
			h.StreetDatas = new List<StreetData> { sd };

			foreach (ILiveAction action in liveHandActions.Actions)
			{
				if (action is DealLive)
				{
					DealLive dl = (DealLive) action;
					sd = new StreetData
					{
						Street = dl.Street.ToStreets(),
						StreetBoardCards = dl.StreetCards.ReadCards()
					};
					h.StreetDatas.Add(sd);
					continue;
				}

				if (action is ActionLive)
				{
					ActionLive al = (ActionLive) action;

					// A missing amount is recorded as 0.
					if (al.Type == null)
						throw new InvalidOperationException("Action should have type defined");

					sd.Actions.Add(new ActionInHand
					{
						Type = al.Type.Value.ToActionTypes(),
						Amount = al.Amount ?? 0,
						Nickname = sh.GetNickname(al.SeatNmb)
					});

					continue;
				}

				if (action is ShowedCardsLive)
				{
					ShowedCardsLive sc = (ShowedCardsLive)action;
					h.GetPlayer(sc.SeatNmb).PocketCards = new PocketCards(sc.PoketCards);
					continue;
				}

				if (action is SummaryLive)
				{
					// Summary entries without shown cards are skipped, so cards set earlier at
					// showdown are kept; a later entry for the same seat overwrites earlier cards.
					foreach (SummaryPlayerInfoLive spl in ((SummaryLive)action).SummaryPlayerInfos)
					{
						if (spl.ShownCards == null)
							continue;

						PlayerInHand pl = h.GetPlayer(spl.SeatNmb);

						pl.PocketCards = new PocketCards(spl.ShownCards);
					}

					continue;
				}
			}

			h.Process(Workflow.Get<IRegHelper>() ?? new RegHelper_EveryoneFish());

			return h;
		}
	}
}
