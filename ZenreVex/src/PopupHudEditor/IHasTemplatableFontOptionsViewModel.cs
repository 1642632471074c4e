using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content whose font is its own or a font template.
    /// </summary>
    public interface IHasTemplatableFontOptionsViewModel
    {
        TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions { get; }
    }
}
