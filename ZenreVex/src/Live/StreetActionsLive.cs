/*
 * Holds one street's actions and converts them to and from parsed StreetData, using the initial
 * hand state going in and seat nicknames plus the board going out.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;


namespace ZenreVex.Live
{
    public partial class StreetActionsLive
    {
        public Streets Street;
        public List<ActionDataLive> Actions;

        public StreetActionsLive(Streets street)
        {
            Street = street;
            Actions = new List<ActionDataLive>();
        }

        /// <summary>
        /// Skips folds, so it is null when the street has no actions or only folds.
        /// </summary>
        public ActionTypes? LastNonFoldAction => Actions.LastOrDefault(x => x.ActionType != ActionTypes.Fold)?.ActionType;


        public static StreetActionsLive FromStreetData(StreetData streetData, InitialHandStateLive initialHandState)
        {
            return new StreetActionsLive(streetData.Street)
            {
                Actions = streetData.Actions.ToList(x => ActionDataLive.FromActionInHand(x, initialHandState))
            };
        }


        public StreetData ToStreetData(string[] nicknames, Board board)
        {
            // Preflop gets no board cards; only streets after the flop also get their last card.
            return new StreetData
            {
                Street = this.Street,
                Actions = this.Actions.ToList(x => x.ToActionInHand(nicknames, this.Street)),
                StreetBoardCards = Street != Streets.Preflop ? board.GetStreetCards(Street) : null,
                BoardStreetCard = Street > Streets.Flop ? board.GetBoardLastCard(Street) : null
            };
        }
    }
}
