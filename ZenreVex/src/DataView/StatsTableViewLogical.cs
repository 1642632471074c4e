/*
 * Builds the display tree for one statistics table as a grid of bordered cell views and keeps it
 * in step with the hand being played. The constructor sorts the table's cells into ShownCells,
 * which maps each cell to its view, and NotShownCells, using the cells' display options and
 * ProcessCellsToShow, which drops empty cells. Later calls move cells between the two collections:
 * OnDynamicDisplayDataChanged when new per-player display data arrives, OnPlayerFolded when the
 * player folds, and OnPlayerFoldRollback when that fold is undone. Any call that changes the set
 * of children sets RequiresUpdate. GetRootView creates the actual WPF grid, and AddChild,
 * RemoveChild and GetChildrenViews look through the optional clipping border to reach that grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using ZenreVex.Model.Interfaces;
using ZenreVex.Telemetry;
using Gurock.SmartInspect;
using MaterialDalronexDesign;

namespace ZenreVex.DataView
{
    public class StatsTableViewLogical : GridLogical
    {
        /// <summary>
        /// The hand, player and stat data used to evaluate display options and handed to every
        /// content view; set once in the constructor.
        /// </summary>
        private readonly StatisticsViewData viewData;

        /// <summary>
        /// Flags for where the table is drawn (HUD, replayer, range research report, restrictions),
        /// read when choosing views, sizes and padding.
        /// </summary>
        private readonly StatisticsViewContext viewContext;

        private StatsTable statTable;

        public StatsTable StatTable
        {
            get { return statTable; }
            set { statTable = value; }
        }

        /// <summary>
        /// Minimum grid track sizes, applied only outside the HUD; HUD grids use 0 so that empty
        /// tracks can collapse.
        /// </summary>
        public const double MinColumnWidth = 15;
        public const double MinRowHeight = 10;

        /// <summary>
        /// Set to true by OnPlayerFolded when it removes at least one cell, and reset by
        /// OnPlayerFoldRollback.
        /// </summary>
        private bool hasRemovedCellsDueToPlayerFold;

        public bool HasRemovedCellsDueToPlayerFold
        {
            get { return hasRemovedCellsDueToPlayerFold; }
            private set { hasRemovedCellsDueToPlayerFold = value; }
        }

        public StatsTableViewLogical(StatisticsViewData data, StatisticsViewContext context)
        {
            viewData = data;
            viewContext = context;
        }

        /// <summary>
        /// The table's grid with the views of the cells its display options let show now; the
        /// others wait in NotShownCells for the dynamic display data of a popup that has them.
        /// </summary>
        public StatsTableViewLogical(StatsTable statTable, StatisticsViewData data, StatisticsViewContext context) : this(data, context)
        {
            StatTable = statTable;
            // Grid tracks are created before any cell view is added, so that each view's column,
            // row and spans fall inside the grid.
            AddColumns(statTable.ColumnCount);
            AddRows(statTable.RowCount);

            // Except compares by equality and returns distinct items, so a cell listed twice in
            // the table appears at most once in NotShownCells.
            var cellsToShow = statTable.Cells.Where(HitsDisplayOptions).ToList();
            NotShownCells.AddRange(statTable.Cells.Except(cellsToShow));
            // Cells that pass the options but have default content are also moved to NotShownCells
            // here, unless a table layout keeps them as spacers.
            ProcessCellsToShow(cellsToShow, statTable, AddCellView, NotShownCells.Add);

            // The aggregator may be absent, and in that case the view never reacts to dynamic
            // display data.
            context.DisplayDataEventAggregator?.Subscribe(0, data.Player, null, OnDynamicDisplayDataChanged);
        }

        /// <summary>
        /// Display options are conditions on the hand being played, so without one every cell
        /// shows. Before the player's dynamic data is known only the hand start is checked.
        /// </summary>
        private bool HitsDisplayOptions(StatsTableCell cell)
        {
            if (cell.DisplayOptions == null || viewData.CurrentHand == null || viewData.PlayerInHand == null)
                return true;

            // With dynamic data present, a cell must pass both the initial checks and the dynamic
            // checks to be shown.
            return viewData.PlayerDynamicDisplayData == null
                ? DisplayOptionsHelper.HitsOnHandStart(viewData.CurrentHand, viewData.PlayerInHand, viewData.CurrentHand.HeroPlayer, cell.DisplayOptions,
                    viewData.HandsCount, !viewData.IsReg, viewData.GameTypeStatData, cell.ContentFilterId ?? 0)
                : DisplayOptionsHelper.HitsInitialOptions(viewData.CurrentHand, viewData.PlayerInHand, viewData.CurrentHand.HeroPlayer, cell.DisplayOptions,
                      viewData.HandsCount, !viewData.IsReg, viewData.GameTypeStatData, cell.ContentFilterId ?? 0)
                  && DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, viewData.PlayerDynamicDisplayData);
        }

        /// <summary>
        /// Sorts cells into those to show and those to drop, in a single pass, through two
        /// callbacks. Only the show callback may be null. Cells whose column or row falls outside
        /// the table's size are passed to neither callback.
        /// </summary>
        public static void ProcessCellsToShow(List<StatsTableCell> cells, StatsTable statsTable, Action<StatsTableCell> handleCellToShow, Action<StatsTableCell> handleCellToRemove)
        {
			try
            {                
				// The occupancy arrays are filled only for table layouts, and the second loop
				// reads them only in that case.
				bool[] rows = null;
				bool[] columns = null;

				// A row or column counts as occupied when at least one cell in it has non-default
				// content. Example: in a 2x2 table with content only at (0,0), the empty cells in
				// column 1 and row 1 are dropped. With content at (0,0) and (1,1), every row and
				// column is occupied, so the two empty cells stay as spacers.
				if (statsTable.DisplayAsTableInHud)
				{
					rows = new bool[statsTable.RowCount];
					columns = new bool[statsTable.ColumnCount];

					//Пройдем по всем ячейкам, чтобы найти первую ячейку в строке и столбце, в которой есть значения.
					//Далее будем учитывать отсекать пустые столбцы и строки
					foreach (var cell in cells.Where(x => x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
					{
						//Если первая не пустое значение, мы отмечаем столбец и строку. Таким образом мы не скроем первую строку нашей таблицы
						if (!cell.IsContentDefault())
						{
							columns[cell.Column] = true;
							rows[cell.Row] = true;
						}
					}
				}

                foreach (var cell in cells.Where(x => x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
                {
                    // Outside table layout, every cell with default content is dropped. In table
                    // layout, a cell with default content is kept only when both its row and its
                    // column are occupied.
                    if (cell.IsContentDefault())
                    {
                        //Если иключаем пустые строки и/или колонки, оставляем их.
                        if (!statsTable.DisplayAsTableInHud || !rows[cell.Row] || !columns[cell.Column])
                        {
                            //Если контект пустой, не рисуем его.
                            handleCellToRemove(cell);
                            continue;
                        }
                    }

					if(handleCellToShow != null) handleCellToShow(cell);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // A negative column or row index ends the whole pass here, so cells not yet
                // reached get neither callback.
                LogSessions.Hud.LogException("IndexOutOfRangeException in StatsTableViewLogical.ProcessCellsToShow", e);
            }
        }

        /// <summary>
        /// Each shown cell maps to the BorderLogical that wraps its content view, which is the same
        /// object added to Children.
        /// </summary>
        public Dictionary<StatsTableCell, FrameworkElementLogical> ShownCells = new Dictionary<StatsTableCell, FrameworkElementLogical>();
        public List<StatsTableCell> NotShownCells = new List<StatsTableCell>();

        /// <summary>
        /// Wraps the content view in a border that carries the cell's background, border and grid
        /// position, then adds it as a child and records it in ShownCells.
        /// </summary>
        private void AddCellView(StatsTableCell cell)
        {
            var contentView = GetContentLogicalView(cell, viewData, viewContext);

			// A cell without a background template resolves to a transparent background. The
			// border brush is left null when the thickness is the default, so no border is drawn.
			string bg = (cell.Background?.Value?.Background) ?? "Transparent";

            var borderLogical = new BorderLogical(contentView)
            {
				Background = bg,
                BorderBrush = cell.BorderThickness.IsDefault() ? null : cell.Border?.Value?.Brush,
                BorderThickness = cell.BorderThickness.ToThickness()
            };
            borderLogical.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

			// Popup handling comes from the content view itself when it provides it. Otherwise a
			// helper is built for content that can be assigned a popup, and any other content gets
			// none.
			if (contentView is IAssignPopupHelper)
            {
                borderLogical.AssignPopupHelper = contentView as IAssignPopupHelper;
            }
            else if (cell.Content is IPopupAssignable)
            {
				borderLogical.AssignPopupHelper = new AssignPopupHelper(cell.Content as IPopupAssignable, viewData, viewContext);
			}

            // Only a cell with a background template and a content filter whose pack id contains
            // the given marker, and whose template name contains "Primary", gets the cell's own
            // alignment and a tighter content margin.
            if (cell.Background != null && cell.Background.TemplateId != 0 && cell.ContentFilterId != null)
            {
                var filter = cell.ContentFilterId.Value.GetEntity<Filter>();
                if (filter != null)
                {
                    if (filter.PackId?.Contains("h2nofficial") == true)
                    {
                        var template = cell.Background.TemplateId.GetEntity<Template<CellBackground>>();
                        //Процентилка для праймам состояния
                        if(template != null && template.Name.Contains("Primary"))
                        {                        
                            borderLogical.VerticalAlignment = cell.VerticalAlignment;
                            borderLogical.HorizontalAlignment = cell.HorizontalAlignment;
                            borderLogical.FirstChild.Margin = new Thickness(4, 4, 4, 2); //Визуальные правки для меньших ячеек
                        }
                    }
                }
            }

            // The border is added as a child before the duplicate check. For a repeated cell, the
            // second view stays in Children while ShownCells keeps the first one.
            AddLogicalChild(borderLogical);

            if (ShownCells.ContainsKey(cell))
            {
                LogSessions.Main.LogWarning($"Two links to the same cell in StatsTable : Col = {cell.Column}, Row = {cell.Row}");
                Telemetric.TrackEventOnce("Two links to the same cell in StatsTable");
            }
            else ShownCells.Add(cell, borderLogical);            
        }

        /// <summary>
        /// Метод вызывается когда новые данные для динамического отображения. 
        /// Исходя из данных производит перерисовку ячеек.
        /// </summary>
        public void OnDynamicDisplayDataChanged(PlayerDynamicDisplayData displayData)
        {
            // A view that has already left the visual tree ignores updates.
            if (IsRemovedFromVisualTree)
                return;

            // Entries to hide are collected first and only removed from ShownCells after the loop,
            // so the dictionary is not changed while it is being enumerated.
            var cellsToRemove = new List<StatsTableCell>();
            foreach (var keyValuePair in ShownCells.Where(x => x.Key.DisplayOptions != null &&
                                                               !DisplayOptionsHelper.HitsDynamicOptions(x.Key.DisplayOptions, displayData)))
            {
                Children.Remove(keyValuePair.Value);
                cellsToRemove.Add(keyValuePair.Key);
            }

            if (cellsToRemove.Count > 0)
                RequiresUpdate = true;

            // Cells with default state are never brought back by this method.
            var cellsToAdd = new List<StatsTableCell>();
            foreach (var cell in NotShownCells.Where(x => !x.IsDefault()))
            {
                // A cell returns when it has display options that are dynamic, or when the
                // replayer hides the HUD on fold and the player is still in the hand, and those
                // options pass both the dynamic and the initial checks. In that replayer case, a
                // cell with no options at all also returns.
                if (cell.DisplayOptions != null
                    && (cell.DisplayOptions.HasDynamicOpitons() || (viewContext.IsReplayer && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded))
                    && DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, displayData)
                    && DisplayOptionsHelper.HitsInitialOptions(viewData.CurrentHand, viewData.PlayerInHand, viewData.CurrentHand.HeroPlayer, cell.DisplayOptions,
                        viewData.HandsCount, !viewData.IsReg, viewData.GameTypeStatData, cell.ContentFilterId ?? 0))
                {
                    cellsToAdd.Add(cell);
                }
                else if (viewContext.IsReplayer && cell.DisplayOptions == null && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)
                {
                    cellsToAdd.Add(cell);
                }
            }

            // Hidden cells go back to NotShownCells, so a later call can show them again.
            foreach (var cell in cellsToRemove)
            {
                ShownCells.Remove(cell);
                NotShownCells.Add(cell);
            }

            if(cellsToAdd.Count > 0) 
			{
				// The empty-cell filter runs over the shown cells together with the candidates, so
				// content that is already visible still marks its row and column as occupied. Only
				// candidates can leave cellsToAdd here, since removing a shown cell from that list
				// does nothing.
				ProcessCellsToShow(ShownCells.Keys.Union(cellsToAdd).ToList(), StatTable, null, x => cellsToAdd.Remove(x));			
			}

            if (cellsToAdd.Count > 0)
                RequiresUpdate = true;

            // The views are built after the filtering, so a candidate rejected above never gets a
            // view.
            foreach (var shownCell in cellsToAdd)
            {
                AddCellView(shownCell);

                NotShownCells.Remove(shownCell);
            }            
        }

        /// <summary>
        /// True when at least one visible cell has content that stays visible after a fold, which
        /// is the same test OnPlayerFolded uses.
        /// </summary>
        public bool HasCellsToShowAfterFold()
        {
            return ShownCells.Any(x => x.Key.Content is IShouldBeShownAfterFold);
        }

        public bool HasCellsToShowIfStatisticsProhibited
        {
            get { return ShownCells.Any(x => x.Key.Content is IShoudBeShownIfStatisticsProhibited); }
        }

        /// <summary>
        /// Hides every shown cell whose content does not stay visible after a fold. Only the
        /// replayer keeps these cells in NotShownCells. Elsewhere they leave both collections, and
        /// OnDynamicDisplayDataChanged cannot restore them.
        /// </summary>
        public void OnPlayerFolded()
        {
            var cells = ShownCells.Where(x => !(x.Key.Content is IShouldBeShownAfterFold)).ToList();
            foreach (var keyValuePair in cells)
            {
                Children.Remove(keyValuePair.Value);
                ShownCells.Remove(keyValuePair.Key);
                if (viewContext.IsReplayer)
                    NotShownCells.Add(keyValuePair.Key);
                HasRemovedCellsDueToPlayerFold = true;
            }

            if (cells.Count > 0)
                RequiresUpdate = true;
        }

        /// <summary>
        /// Clears the fold flag first, then runs the normal dynamic update, which can bring back
        /// the cells that OnPlayerFolded kept in the replayer.
        /// </summary>
        public void OnPlayerFoldRollback(PlayerDynamicDisplayData displayData)
        {
            HasRemovedCellsDueToPlayerFold = false;
            OnDynamicDisplayDataChanged(displayData);
        }

        /// <summary>
        /// Picks a view by content type, and the first match wins. Content with no match, or
        /// content disabled by the context flags, gets an empty GridLogical, as does text content
        /// with blank text.
        /// </summary>
        public FrameworkElementLogical GetContentLogicalView(StatsTableCell cell, StatisticsViewData data, StatisticsViewContext context)
        {
            // The checks run in order and the first match wins. Content that is excluded by a
            // context flag falls through to the later checks and, if nothing else matches, gets
            // the empty grid at the end.
            if (cell.Content is NicknameCellContent && !viewContext.IsRangeResearchReport)
            {
                return new NicknameCellContentViewLogical((NicknameCellContent)cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is CashWinRateCellContent)
            {
                return new CashWinRateViewLogical((CashWinRateCellContent)cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is TextCellContent)
            {
                var iTextStat = cell.Content as TextCellContent;
				
				if(!String.IsNullOrWhiteSpace(iTextStat.Text)) 
				{					
					// A nonzero dependency id gives this text its own stat data for colour ranges.
					// With no game type data yet, the cloned view data carries null stat data.
					var statDataToUse  = iTextStat.ColorRangesDependancyId == 0  //Если ссылка на цветовый диапозон равна 0, то это для всех статов таблицы
						? data
						: data.Clone().WithStatData(
							data.GameTypeStatData != null //Проверка необходима в случае если ещё нет никаких данных (например при открытии филтра статистики)
							? data.GameTypeStatData.GetStatData(iTextStat.ColorRangesDependancyId)
							: null
						);

					return new TextCellContentViewLogical(iTextStat, statDataToUse, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
				}
				
				return new GridLogical();
            }
            

            if (cell.Content is StatCellContent<Filter>)
            {
                // The view is given the content as the non-generic StatCellContent, along with the
                // cell's position and spans.
                return new FilterCellContentViewLogical((StatCellContent)cell.Content, data, context, cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is StatCellContent<ExpressionStat>)
            {
                return new ExpressionStatCellContentViewLogical((StatCellContent<ExpressionStat>)cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is BadgeCellContent)
            {
                // Badge, notes, hands counter and postflop diagram views get no padding margin
                // from GetPadding.
                return new BadgeCellContentViewLogical(cell.Content as BadgeCellContent, data.Player, data.GameTypeOption, context, data).SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is PostflopDiagramCellContent && !viewContext.IsRestrictionsApplied)
            {
                // The diagram's minimum size grows with its spans, for example a 2x3 span in the
                // HUD gives a minimum width of 50 and a minimum height of three times the
                // configured per-cell HUD height.
                return new PostflopDiagramViewLogical(((PostflopDiagramCellContent) cell.Content), data.Clone().WithStatData(
                        data.GameTypeStatData != null //Проверка необходима в случае если ещё нет никаких данных (например при открытии филтра статистики)
                        ? data.GameTypeStatData.GetStatData(((PostflopDiagramCellContent) cell.Content).FilterId)
                        : null),
                    context, false, 0, 0) { MinWidth = cell.ColumnSpan * 25, MinHeight = cell.RowSpan * (context.IsHud ? ConfigPostflopDiagram.I.MinHeightPerCellInHud : ConfigPostflopDiagram.I.MinHeightPerCellInPopup) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is NotesIconCellContent && !viewContext.IsRangeResearchReport)
            {
                return new NotesIconViewLogical(data, context).SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is HandsCounterCellContent && !viewContext.IsRangeResearchReport)
            {
                return new HandsCounterViewLogical((HandsCounterCellContent) cell.Content, data.Player, context).SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is EffStacksizeCellContent)
            {
                return new EffStacksizeViewLogical((SystemStatCellContent) cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is EffStacksizeVsHeroCellContent)
            {
                return new EffStacksizeVsHeroViewLogical((SystemStatCellContent) cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is StacksizeCellContent)
            {
                return new StacksizeViewLogical((SystemStatCellContent) cell.Content, data, context) { Margin = GetPadding(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            return new GridLogical();
        }

        public override FrameworkElement GetRootView()
        {
            // In the HUD, a table that is not shown as a table uses a StackingGrid. Everything
            // else uses a plain Grid with one definition for each logical column and row.
            var grid = viewContext.IsHud && !StatTable.DisplayAsTableInHud ? new StackingGrid() : new Grid();

            Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition().WithMinWidth(viewContext.IsHud ? 0 : MinColumnWidth)));
            Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition().WithMinHeight(viewContext.IsHud ? 0 : MinRowHeight)));

            // Only HUD tables are wrapped in a clipping border with rounded corners. The child
            // methods below unwrap that border, so they must match the shape returned here.
            if (StatTable.DisplayAsTableInHud && viewContext.IsHud)
            {
                return new ClippingBorder
                {
                    CornerRadius = new CornerRadius(2),
                    Child = grid
                };
            }

            return grid;
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView is ClippingBorder ? ((ClippingBorder) rootView).Child.Cast<Grid>() : rootView.Cast<Grid>()).Children.Add(child);
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView is ClippingBorder ? ((ClippingBorder) rootView).Child.Cast<Grid>() : rootView.Cast<Grid>()).Children.Remove(child);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            return (rootView is ClippingBorder ? ((ClippingBorder) rootView).Child.Cast<Grid>() : rootView.Cast<Grid>()).Children.Cast<FrameworkElement>();
        }

        /// <summary>
        /// Builds a text dump of the visible cells, one line per row, in column order. Rows with no
        /// visible cell are left out, and a spanning cell is listed only at its starting column and
        /// row.
        /// </summary>
        public string GetCellsString()
        {
            #region localMul
			string result = null;
            for (int row = 0; row < Rows.Count; row++)
            {
                var cellsInRow = ShownCells.Values.Where(x => x.Row == row).ToList();
                if (cellsInRow.Count > 0)
                {
                    for (int column = 0; column < Columns.Count; column++)
                    {
                        var cell = cellsInRow.FirstOrDefault(x => x.Column == column);

                        if (cell != null)
                        {
							// The shown views are borders, so the dump prints the wrapped content
							// view. A border without content prints a placeholder instead.
							if (cell is BorderLogical) cell = (cell as BorderLogical).FirstChild;
							
                            if (cell != null) result += cell.ToString() + "  ";
                            else result += "Emty ";
                        }
                    }

                    result += "\n";
                }
            }

            // When no row produced any text, the result is still null and the fixed marker is
            // returned.
            return result ?? "no_shown_cells";
            #endregion
        }

        /// <summary>
        /// Метод возвращает размер отступа для ячейки.
        /// В зависимости от настройки - либо отдаёт настроенное значение, либо возвращает настройку основного стата
        /// </summary>
        /// <param name="cell"></param>
        public Thickness GetPadding(StatsTableCell cell)
        {
            // In the HUD, a custom gap overrides the cell's own padding. The left edge uses
            // GapBetweenStatsX, and the top edge uses 3 less than GapBetweenStatsY. Example: gaps
            // of 1 and 5 give a left of 1 and a top of 2.
            if (ConfigHudGeneral.I.CustomGapBetweenStats && viewContext.IsHud)
            {
                return new Thickness(ConfigHudGeneral.I.GapBetweenStatsX, ConfigHudGeneral.I.GapBetweenStatsY-3, 0, 0);
            }

            // Otherwise the cell's own padding is used. Callers apply the result as the margin of
            // the content view, not of the border.
            return cell.Padding.ToThickness();
        }
    }
}
