/*
 * Base for stat cells drawn as a single TextBlock. Update stores the cell settings and data,
 * builds the font, computes the text, and may recolour the foreground from colour ranges.
 * GetRootView builds the TextBlock and UpdateRootView refreshes it from those stored values, so
 * Update must run before either. Subclasses supply the numeric value, its text and the tooltip
 * name.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.Model;
using Common;

namespace ZenreVex.DataView
{
    public abstract class SystemStatViewLogical : FrameworkElementLogical
    {
        private SystemStatCellContent CellContent;
        protected StatisticsViewData Data;
        private StatisticsViewContext context;
        public FontOptions Font;
        public string StatValueString;
        /// <summary>
        /// GetValue returns double value that will be rounded and put in cell
        /// </summary>
        public abstract double? GetValue(StatisticsViewData data, StatisticsViewContext context);
        public abstract string GetStatValueString(StatisticsViewData data, StatisticsViewContext context);
        
        public abstract string StatName { get; }

        public void Update(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            CellContent = statCellContent;
            Data = data;
            this.context = context;
            // Falls back to the default font options when the cell has none of its own.
            Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
            StatValueString = GetStatValueString(data, context);

            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                // A dependency id of 0 colours the cell by its own value. Any other id colours it
                // by another stat's value, looked up by that id in the game-type stat data. When
                // restrictions apply, only the first two colour ranges are used.
                if (statCellContent.ColorRangesDependancyId == 0)
                {
                    Font.Foreground = ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, GetValue(Data, this.context)) ??
                                      Font.Foreground;   
                }
                else
                {
                    //don't apply color ranges when restrictions are applied
                    if (context.IsRestrictionsApplied)
                        return;

                    // If the game-type data or that stat is missing, null goes to GetColor. A null
                    // colour result keeps the current foreground.
                    Font.Foreground = ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ?? Font.Foreground;   
                }
                
            }
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            TextBlock control = (TextBlock)rootView;
            control.Inlines.Clear();
            control.Text = StatValueString;
            control.WithFontOptions(Font);
            // Reads back the foreground that WithFontOptions set, uses the default colour string
            // when it is null, and converts it to a brush.
            control.Foreground = (control.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush();

            return control;
        }

        /// <summary>
        /// This method should return instance of FrameworkElement for use in grid
        /// </summary>
        public override FrameworkElement GetRootView()
        {
            TextBlock control = new TextBlock();
            UpdateRootView(control);
            // Setting the line height to the font size with BlockLineHeight makes every line
            // exactly one font size tall.
            control.LineHeight = Font.FontSize;
            control.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            control.ToolTip = StatName;

            return SetProperties(control);
        }
    }
}
