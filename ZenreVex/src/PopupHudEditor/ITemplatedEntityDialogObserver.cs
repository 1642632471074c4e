/*
 * Two callbacks that apply either a raw T value or a Template<T>.
 */
namespace ZenreVex.PopupHudEditor
{
    using ZenreVex.Model;

    public interface ITemplatedEntityDialogObserver<T>
    {
        void OnApplyCustomEntityExecute(T customValue);
        void OnApplyTemplateExecute(Template<T> template);
    }
}
