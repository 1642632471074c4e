/*
 * Carries one player action taken from a dynamic table message: the nickname, the action kind and
 * the bet amount. It is tagged with the hand number and the table window handle. The message kind
 * and raw text are plain settable storage behind the interface properties, and none of them is set
 * by the class itself.
 */
namespace ZenreVex.Hud
{
    using System.Runtime.CompilerServices;

    using Poker;

    public class ActionMessageData : IDynamicMessageData
    {
        private DynamicMessageTypes type;
        private long gameNumber;
        private nint tableHwnd;
        /// <summary>
        /// Kept for reference only; ToString does not print it.
        /// </summary>
        private string originalMessage;

        public string Nickname;
        public ActionTypes ActionType;
        public double BetAmount;

        public DynamicMessageTypes Type { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.type; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.type = value; } }

        public long GameNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.gameNumber; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.gameNumber = value; } }

        public nint TableHwnd { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.tableHwnd; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.tableHwnd = value; } }

        public string OriginalMessage { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.originalMessage; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.originalMessage = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Hand number and handle are separated by semicolons and the rest by spaces, e.g.
            // "123;456;Bob Raise 2.5".
            return string.Format("{0};{1};{2} {3} {4}", GameNumber, TableHwnd, Nickname, ActionType, BetAmount);
        }
    }
}
