/*
 * Content held by a StatsTableCellViewModel, exposing two RectViewModel bounds; its parent cell is
 * settable both by property and through SetParentCell.
 */
namespace ZenreVex.PopupHudEditor
{
    public interface IResizableCellContent
    {
        Common.RectViewModel ResizingContainerBounds { get; set; }
        void SetParentCell(StatsTableCellViewModel vell);
        StatsTableCellViewModel ParentCell { get; set; }
        Common.RectViewModel HighlightingRectBounds { get; set; }
    }
}
