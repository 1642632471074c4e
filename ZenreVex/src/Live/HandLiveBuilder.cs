using System;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;
using Common;


namespace ZenreVex.Live
{
    public partial class HandLiveBuilder
    {
        public HandStateLive HandState;


        public SeatStateLive[] SeatsStates;
        

        #region External user method

        /// <summary>
        /// Is being called when a first action on the next street is happening
        /// </summary>
        public void OnStreetChanged(string boardCards, bool verify = false)
        {
            if(boardCards == null)
            {
                throw new ArgumentNullException(nameof(boardCards));
            }

            var newBoard = new Board(boardCards);
            var lastStreet = newBoard.LastStreet;

            // The board must add exactly one street; a board equal to the current street is
            // rejected as well as one that skips ahead.
            if(lastStreet != HandState.CurrentStreet.NextStreet())
            {
                throw new InvalidOperationException($"At least one street has been skipped. CurrentStreet is {HandState.CurrentStreet} but board is {boardCards}");
            }
            
            //Before switching streets we should know whether some player has uncalled bet
            //On street change all seats states are reset, so it is important to calculate summary
            //before doing all resets
            if(verify)
            {
                var summaryData = HandState.CalculateSummaryData();

                if(summaryData.UncalledBet > 0)
                {
                    // An uncalled bet is allowed when some seat has put in its whole starting
                    // stack, since an all-in player cannot call further.
                    bool success = false;
                    for(int i = 0; i < summaryData.Investments.Length; i++)
                    {
                        var initialState = HandState.InitialState.FindSeat(i);
                        // Seats with no initial state are skipped; any one all-in seat is enough.
                        if(initialState != null && initialState.Stacksize <= summaryData.Investments[i])
                        {
                            success = true;
                            break;
                        };
                    }

                    if(!success)
                    {
                        throw new InvalidOperationException("Switching street when there is uncalled bet");
                    }
                }
            }

            // The street must be added before the board is replaced and the seat bets cleared,
            // because the summary above reads the old street's bets.
            HandState.AddNextStreet();
            HandState.Board.Board = newBoard;

            //On new street we need to reset seats current bets
            SeatsStates.NotNull().ForEach(x => 
            {
                x.BetAmount = 0.0;
                x.LastAction = null;
            });
        }


        /// <summary>
        /// Is being called when a seat state is being changed
        /// </summary>
        public virtual void HandleSeatStateChanged(SeatStateLive seatState)
        {
            //Here we convert seat state to action in hand and save it
            //to the helper collection
            var action = ActionFromSeatStates(seatState, GetSeatState(seatState.SeatNmb));
            HandState.AddAction(action);

            //Update local seat state
            var localSeat = GetSeatState(seatState.SeatNmb);
            // Updating after AddAction keeps the next comparison relative to this change.
            localSeat.BetAmount = seatState.BetAmount;
            localSeat.LastAction = action;
        }
        #endregion


        #region Helper methods

        /// <summary>
        /// Returns local seat state
        /// </summary>
        protected SeatStateLive GetSeatState(int seatNmb)
        {
            // seatNmb is zero-based; a number outside the array throws, and an empty seat returns
            // null.
            return SeatsStates[seatNmb];
        }
        #endregion


        #region Virtual methods

        /// <summary>
        /// Is being called when new shown cards are already reticved
        /// </summary>
        /// <param name="seatNmb">Seat number</param>
        /// <param name="pocketCards">Pocket cards info</param>
        public virtual void HandleShownCards(int seatNmb, PocketCards pocketCards)
        {
            HandState.AddShownCards(seatNmb, pocketCards);
        }
        #endregion
    }
}
