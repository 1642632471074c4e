using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content with a font of its own.
    /// </summary>
    public interface IHasFontOptionsViewModel
    {
        FontOptionsViewModel FontOptions { get; }
    }
}
