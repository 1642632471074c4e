/*
 * One callback an implementer receives once its parent window has loaded.
 */
namespace Common
{
    public interface IParentWindowLoadedObserver
    {
        void OnParentWindowLoaded();
    }
}
