using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a preflop diagram picked for display, by cell number (0 to 168): the hands
    /// whose matched action was a call and those where it was a raise.
    /// </summary>
    public class PreflopDiagramDataProxy
    {
        public readonly Dictionary<byte, List<int>> CallHands;
        public readonly Dictionary<byte, List<int>> RaiseHands;

        public PreflopDiagramDataProxy(Dictionary<byte, List<int>> callHands, Dictionary<byte, List<int>> raiseHands)
        {
            CallHands = callHands;
            RaiseHands = raiseHands;
        }

        /// <summary>
        /// The hands of one side of a cell; an empty list when the cell has none on that side.
        /// </summary>
        public List<int> GetHands(bool isCallHand, byte cellNmb)
        {
            return (isCallHand ? CallHands : RaiseHands).TryGetValue(cellNmb, out List<int> hands) ? hands : new List<int>();
        }
    }
}
