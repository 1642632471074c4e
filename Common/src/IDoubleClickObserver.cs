/*
 * One callback an implementer receives when a double click has happened.
 */
namespace Common
{
    public interface IDoubleClickObserver
    {
        void OnDoubleClick();
    }
}
