using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Turns the messages a helper program sends from a table into hands.
    /// </summary>
    public interface IDynamicHandHelper
    {
        /// <summary>
        /// Null when the message gives no hand.
        /// </summary>
        Hand OnReceived(string msg);

        /// <summary>
        /// What tells the messages of one hand from those of another.
        /// </summary>
        string GetHandDynamicId(string msg);
    }
}
