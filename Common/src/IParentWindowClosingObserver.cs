/*
 * One callback an implementer receives when its parent window is closing.
 */
namespace Common
{
    public interface IParentWindowClosingObserver
    {
        void OnParentWindowClosing();
    }
}
