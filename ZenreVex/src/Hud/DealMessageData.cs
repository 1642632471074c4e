/*
 * Carries one dealt street of a hand together with the board cards it added. Like other dynamic
 * messages it is tagged with the hand number, the table window handle, the message kind and the
 * raw text. All of these are settable fields or properties that callers fill in; the class only
 * supplies an empty card list and a text form for logging.
 */
namespace ZenreVex.Hud
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using global::Common;
    using Poker;

    public class DealMessageData : IDynamicMessageData
    {
        private DynamicMessageTypes type;
        private long gameNumber;
        private nint tableHwnd;
        private string originalMessage;

        public Streets Street;
        /// <summary>
        /// Starts empty so cards can be added without a null check, though ToString also copes with
        /// it being set to null.
        /// </summary>
        public List<Card> NewBoardCards = new List<Card>();

        public DynamicMessageTypes Type { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.type; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.type = value; } }

        public long GameNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.gameNumber; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.gameNumber = value; } }

        public nint TableHwnd { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.tableHwnd; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.tableHwnd = value; } }

        public string OriginalMessage { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.originalMessage; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.originalMessage = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // With no new cards, nothing is printed after the colon.
            return string.Format("Deal, {0}, {1}, {2}:{3}", GameNumber, TableHwnd, Street, this.NewBoardCards?.AggregateToStr(x => x.ToString()));
        }
    }
}
