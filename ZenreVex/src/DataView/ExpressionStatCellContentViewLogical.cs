/*
 * Renders an expression stat as a text cell: it evaluates the stat's expression against the
 * game-type data, formats the number, and colours the text through the cell's colour ranges. The
 * constructor calls Update once, then subscribes to filter changes of the colour-dependency stat
 * when one is set. Those later changes only recolour the text, through
 * OnColoraDependancyFilterDataChanged. GetRootView builds the displayed TextBlock from the Text
 * and FontOptions that Update produced.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public class ExpressionStatCellContentViewLogical :
		TextBlockLogical
	{
		private readonly StatCellContent<ExpressionStat> _statCellContent;
		private readonly StatisticsViewData _statisticsViewData;
		private readonly StatisticsViewContext _statisticsViewContext;
		private double? _colorRangesDependancyValue;

		private ExpressionStat _expressionStat;

		public ExpressionStatCellContentViewLogical(StatCellContent<ExpressionStat> statCellContent, StatisticsViewData statisticsViewData, StatisticsViewContext statisticsViewContext)
		{
			_statCellContent = statCellContent;
			_statisticsViewData = statisticsViewData;
			_statisticsViewContext = statisticsViewContext;
			Update();

			if (statCellContent.ColorRangesDependancyId != 0)
				statisticsViewContext.FilterStatDataEventAggregator?.Subscribe(statCellContent.ColorRangesDependancyId, statisticsViewData.Player,
					statisticsViewData.GameTypeOption?.GameType, x => OnColoraDependancyFilterDataChanged());
		}

		/// <summary>
		/// Recolours from the dependency stat's current value using the full range list.
		/// RequiresUpdate is set only when the colour actually changes, so unchanged values cause
		/// no redraw.
		/// </summary>
		public void OnColoraDependancyFilterDataChanged()
		{
			var foreground = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, _statisticsViewData.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ??
			                 FontOptions.Foreground;

			if (foreground != FontOptions.Foreground)
			{
				FontOptions.Foreground = foreground;
				RequiresUpdate = true;
			}
		}

		public void Update()
		{
			// The options are cloned so that later Foreground changes do not alter the cell's
			// shared or default options.
			FontOptions = (_statCellContent.FontOptions ?? ZenreVex.Common.FontOptions.Default).Clone();
			_expressionStat = _statCellContent.EntityId.GetEntity<ExpressionStat>();

			var stringValue = _expressionStat != null
				? ExpressionHelper.TryEvaluate(_expressionStat.Expression, _statisticsViewData.GameTypeStatData)
				: null;

			// A missing or NaN result shows "--". The next two branches also hide the value when
			// restrictions apply to board or hole-card stats, or when the stat is locked and its
			// pack is not purchased.
			if (stringValue == null || double.IsNaN(Convert.ToDouble(stringValue, CultureInfo.InvariantCulture)))
			{
				Text = "--";
			}
			else if (_statisticsViewContext.IsRestrictionsApplied && (_expressionStat.DependsOnBoard() || _expressionStat.DependsOnHoleCardsPs()))
			{
				Text = "--";
			}
			else if (_expressionStat.IsLocked && !_statisticsViewContext.IsPackPurchased(_expressionStat.PackId))
			{
				Text = "--";
			}
			else if (double.IsInfinity(Convert.ToDouble(stringValue, CultureInfo.InvariantCulture)))
			{
				Text = "∞";
			}
			else
			{
				var value = Convert.ToDouble(stringValue, CultureInfo.InvariantCulture);

				if (ConfigDataViewGeneral.I.Display99InsteadOf100 && value.IsAlmostEqual(100))
					value = 99;

				// For example, 12.345 under the one-decimal limit becomes "12.3", and 250.6 at or
				// above it becomes "251".
				Text = (value < ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal)
					? Math.Round(value, 1).ToString(CultureInfo.InvariantCulture)
					: Math.Round(value).ToString(CultureInfo.InvariantCulture);

				Text = StatValueHelper.AddPrecedingZeroIfNeeded(Text, _statisticsViewContext);

				// Values over 1000 replace the text above with the big-number format, truncated to
				// int.
				if (value > 1000)
					Text = BigNumberHelper.GetFormatted((int) value);

				if (_statCellContent.ColorRanges != null && _statCellContent.ColorRanges.Count > 0)
					FontOptions.Foreground = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, Convert.ToDouble(stringValue, CultureInfo.InvariantCulture)) ?? FontOptions.Foreground;
			}

			if (_statCellContent.ColorRanges == null || _statCellContent.ColorRanges.Count <= 0)
				return;

			// Under restrictions, or with no dependency id, colour follows the cell's own value,
			// and a missing value counts as 0. Otherwise it follows the dependency stat. This
			// overrides the colour chosen inside the else branch.
			var dependancyValue = _statisticsViewContext.IsRestrictionsApplied || _statCellContent.ColorRangesDependancyId == 0
				? Convert.ToDouble(stringValue ?? 0, CultureInfo.InvariantCulture)
				: _statisticsViewData.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId)?.StatValueDouble();

			// Restrictions limit colouring to the first two ranges.
			var colorRanges = _statisticsViewContext.IsRestrictionsApplied
				? _statCellContent.ColorRanges.Take(2).ToList()
				: _statCellContent.ColorRanges;

			FontOptions.Foreground = ColorRangesHelper.GetColor(colorRanges, dependancyValue) ?? FontOptions.Foreground;
		}

		public override FrameworkElement GetRootView()
		{
			var root = base.GetRootView().Cast<TextBlock>();
			root.ToolTip = _expressionStat?.Name ?? $"Expression stat not found ({_statCellContent.EntityId})";
			root.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
			// Setting the line height to the font size gives every line the same fixed height.
			root.LineHeight = root.FontSize;
			return SetProperties(root);
		}

		public override string ToString()
		{
			return $"{Text} [ES: {_expressionStat?.Name}]";
		}
	}
}
