using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One filter group of a postflop diagram as drawn: its hands, their percent of the diagram's
    /// hands (of its showdowns with DivideValuesByWtsd) and its place as fractions of the view.
    /// Shown cells sit side by side, each as wide as its share of the shown hands (all equally
    /// wide with IndicatorsHasEqualSizes); a vertical diagram gives them equal widths and heights
    /// by their hands against the fullest cell, bottom-aligned.
    /// </summary>
    public class PostflopDiagramCellRenderData
    {
        private const string DefaultBackground = "#FF808080";
        private const string HandsCountForegroundColor = "Black";

        public readonly int FilterGroupId;
        public readonly FilterGroup FilterGroup;
        public readonly int HandsCount;
        public readonly int Percents;

        public readonly bool IsVertical;
        public readonly bool ShowPercents;
        public readonly bool ShowHandsCount;

        public readonly double RelativeStartPointX;
        public readonly double RelativeWidth;
        public readonly double RelativeHeight;

        public readonly string Background;
        public readonly string HandsCountForeground = HandsCountForegroundColor;
        public readonly double HandsCountFontSize;

        /// <summary>
        /// previousCells are the cells placed before this one, left of it.
        /// </summary>
        public PostflopDiagramCellRenderData(PostflopDiagramCellContent content, PostflopDiagramCellDataProxy cellData, PostflopDiagramDataProxy diagramData, List<PostflopDiagramCellRenderData> previousCells)
        {
            bool personal = content.IsOptionsPersonal();
            IsVertical = personal ? content.IsVertical : ConfigPostflopDiagram.I.IsVertical;
            ShowPercents = personal ? content.ShowPercents : ConfigPostflopDiagram.I.ShowPercents;
            ShowHandsCount = personal ? content.ShowHandsCount : ConfigPostflopDiagram.I.ShowHandsCount;
            bool equalSizes = personal ? content.IndicatorsHasEqualSizes : ConfigPostflopDiagram.I.IndicatorsHasEqualSizes;
            bool divideByWtsd = personal ? content.DivideValuesByWtsd : ConfigPostflopDiagram.I.DivideValuesByWtsd;
            HandsCountFontSize = ConfigPostflopDiagram.I.HandsCountFontSize;

            FilterGroupId = cellData.FilterGroupId;
            FilterGroup = cellData.FilterGroup;
            Background = FilterGroup?.Color ?? DefaultBackground;
            HandsCount = cellData.HitedHandsCount;

            int wentToSd = diagramData.StatData?.WentToSdCases ?? 0;
            int total = divideByWtsd && wentToSd > 0 ? wentToSd : diagramData.TotalHands;
            Percents = total == 0 ? 0 : (int)Math.Round(HandsCount * 100d / total);

            List<PostflopDiagramCellDataProxy> shown = diagramData.ListCellDataProxies.Where(x => x.HitedHandsCount > 0).ToList();
            RelativeStartPointX = previousCells.Sum(x => x.RelativeWidth);
            if (IsVertical)
            {
                RelativeWidth = 1d / shown.Count;
                RelativeHeight = equalSizes ? 1 : (double)HandsCount / shown.Max(x => x.HitedHandsCount);
            }
            else
            {
                RelativeWidth = equalSizes ? 1d / shown.Count : (double)HandsCount / shown.Sum(x => x.HitedHandsCount);
                RelativeHeight = 1;
            }
        }
    }
}
