/*
 * Clones stats-table cells, stat page items and filter-holding objects for a mass-clone operation,
 * giving each clone a new filter derived from its original and the dialog's choices. CloneCells
 * finds the bounding box of the given cells and copies them into a new StatsTable shifted to the
 * origin, swapping each filter id for one from CloneFilter. CloneSelectedCellsInserted pastes that
 * table below the selection, while CloneSelectedCellsSeparate wraps it in a new page item.
 * CloneFilter builds each new filter either from criteria (positions, stack range, player count)
 * or by imposing a custom template filter. It saves the filter and records the old-to-new id in
 * fltersCloned, so a filter shared by several cells is cloned once per helper instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
	public class MassCloneHelper
	{
		/// <summary>
		/// Pairs of original filter id (Item1) and cloned filter id (Item2). The list lives as long
		/// as the helper, so a later clone of the same source filter through this instance returns
		/// the earlier clone.
		/// </summary>
		private List<Tuple<int, int>> fltersCloned = new List<Tuple<int, int>>();
		private Repository<Filter> filterRepository = ClientEngine.Engine.FilterRepository;
		
		/// <summary>
		/// Adds one row per row of the cloned table at maxRow, the bottom edge of the selection,
		/// then shifts the cloned cells by minColumn and maxRow. Example: a selection whose lowest
		/// cell has Row 2 and RowSpan 2 gives maxRow 4, so a two-row clone lands on rows 4 and 5.
		/// Display options are applied per cell because CloneCells' default is used.
		/// </summary>
		public void CloneSelectedCellsInserted(StatsTableViewModel vm, MassCloneDialogResult dialogResult)
		{
			StatsTable newTable = CloneCells(vm.SelectedCells.Select(x => x.GetModel()).ToList(), dialogResult);
			int maxRow = vm.SelectedCells.Max(x => x.Row + x.RowSpan);
			int minColumn = vm.SelectedCells.Min(x => x.Column);
			for (int i = 0; i < newTable.RowCount; i++)
			{
				vm.AddRow(maxRow);
			}
			foreach (var cell in newTable.Cells)
			{
				cell.Column += minColumn;
				cell.Row += maxRow;
				vm.ReplaceCell(new StatsTableCellViewModel(vm, cell, vm.UndoRedoManager));
			}
		}
		/// <summary>
		/// Passes false to CloneCells so display options are set once on the new page item rather
		/// than on each cell. The bounds keep their width and height but move to 0,0. The content
		/// is expected to be a StatsTableViewModel.
		/// </summary>
		public StatPageItemViewModel CloneSelectedCellsSeparate(StatPageItemViewModel vm, MassCloneDialogResult dialogResult)
		{
			if(vm == null) throw new ArgumentNullException("vm");
			if(dialogResult == null) throw new ArgumentNullException("dialogResult");
			StatsTable newTable = CloneCells(vm.Content.Cast<StatsTableViewModel>().SelectedCells.Select(x => x.GetModel()).ToList(), dialogResult, false);
			StatPageItem newStatPageItem = vm.GetModel().CloneByProto();
			newStatPageItem.Content = newTable;
			newStatPageItem.Bounds = new System.Windows.Rect(0, 0, newStatPageItem.Bounds.Width, newStatPageItem.Bounds.Height);
			if(dialogResult.ApplyDisplayConditions && dialogResult.CloneByParameters)
			{
				SetDisplayOptions(newStatPageItem.GetOrCreateDisplayOptions(), dialogResult);
			}
			return StatPageItemViewModelFactory.GetViewModel(newStatPageItem, vm.UndoRedoManager, vm.Parent);
		}
		
		/// <summary>
		/// If the object's filter id resolves to no Filter, the clone keeps the original id.
		/// </summary>
		public T Clone<T>(T obj, MassCloneDialogResult dialogRes) where T : class, IFilterContainer
		{
			if(dialogRes == null) throw new ArgumentNullException("dialogRes");
			T newObj = obj.CloneByProto();
			Filter oldFilter = newObj.FilterId.GetEntity<Filter>();
			if(oldFilter != null)
			{
				newObj.FilterId = CloneFilter(oldFilter, dialogRes).Id;
			}
			return newObj;
		}
		
		/// <summary>
		/// First pass computes the bounding box: cells at column 3 span 2 and column 5 span 1 give
		/// startCol 3, endCol 6, so the table is 3 columns wide. Rows work the same way.
		/// </summary>
		public StatsTable CloneCells(List<StatsTableCell> cellsToClone, MassCloneDialogResult dialogRes, bool applyDisplayOptions = true)
		{
			if(dialogRes == null) throw new ArgumentNullException("dialogRes");
			var startCol = int.MaxValue;
			var endCol = 0;
			var startRow = int.MaxValue;
			var endRow = 0;
			foreach (var cell in cellsToClone)
			{
				if(cell.Column < startCol) startCol = cell.Column;
				if(cell.Column + cell.ColumnSpan > endCol) endCol = cell.Column + cell.ColumnSpan;
				if(cell.Row < startRow) startRow = cell.Row;
				if(cell.Row + cell.RowSpan > endRow) endRow = cell.Row + cell.RowSpan;
			}
			var newTable = new StatsTable(endCol - startCol, endRow - startRow);
			foreach (var cellO in cellsToClone)
			{
				try
				{
					var cell = cellO.CloneByProto();
					// The filter id is read from the cloned content as IFilterContainer, else from
					// the original content as IMultiEntityContainer.
					int? filterId = (cell.Content as IFilterContainer)?.FilterId ?? (cellO.Content as IMultiEntityContainer)?.EntityId;
					if (filterId != null)
					{
						var cloneFilter = filterId.Value.GetEntity<Filter>();
						if (cloneFilter != null)
						{
							var clonedFilterId = CloneFilter(cloneFilter, dialogRes).Id;
							if (cell.Content is IFilterContainer)
							{
								cell.Content.Cast<IFilterContainer>().FilterId = clonedFilterId;
							} else if (cell.Content is IMultiEntityContainer<Filter>)
							{
								cell.Content.Cast<IMultiEntityContainer<Filter>>().EntityId = clonedFilterId;
							}
						}
					}
	
					// Moves the cell so the bounding box's top-left corner becomes row 0, column 0
					// of the new table.
					cell.Row -= startRow;
					cell.Column -= startCol;
					newTable.ReplaceCell(cell);
					if(applyDisplayOptions && dialogRes.ApplyDisplayConditions && dialogRes.CloneByParameters)
					{
						SetDisplayOptions(cell.GetOrCreateDisplayOptions(), dialogRes);
					}
				}
				catch (Exception ex)
				{
					LogSessions.Editor.LogExceptionUnique("in MassCloneHelper.CloneCells", ex);
				}
			}
			return newTable;
		}
		
		/// <summary>
		/// Copies only the dialog settings that narrow something. A position counts when it is
		/// non-zero and differs from the combination of every listed position flag. A stack range
		/// counts unless it is zero to infinity, and a player count counts unless it is 2 to 10.
		/// The stack range goes either to the among-VPIP'ed fields or to the plain ones, together
		/// with its in-BB flag.
		/// </summary>
		public DisplayOptions SetDisplayOptions(DisplayOptions displayOptions, MassCloneDialogResult dialogRes)
		{
			if(dialogRes.PlayerPosition > 0 && dialogRes.PlayerPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
			{
				displayOptions.Position = dialogRes.PlayerPosition;
			}
			if(dialogRes.VillainPosition > 0 && dialogRes.VillainPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
			{
				displayOptions.HerosPosition = dialogRes.VillainPosition;
			}
			if(!dialogRes.EffStackOnFirstActionRange.IsZeroToInf)
			{
				if(dialogRes.IsEffStackAmongVpiped)
				{
					displayOptions.EffStackOnFirstActionAmongVpipedRange = dialogRes.EffStackOnFirstActionRange.Clone();
					displayOptions.IsEffStackOnFirstActionAmongVpipedInBB = dialogRes.IsStacksizeInBB;
				} else
				{
					displayOptions.EffStackOnFirstActionRange = dialogRes.EffStackOnFirstActionRange.Clone();
					displayOptions.IsEffStackOnFirstActionInBB = dialogRes.IsStacksizeInBB;
				}
				
			}
			if(!dialogRes.PlayersCount.IsFrom2To10)
			{
				displayOptions.InitialPlayersRange = dialogRes.PlayersCount.Clone();
			}
			return displayOptions;
		}
		
		/// <summary>
		/// Looks up an earlier clone first. A missing entry yields 0 through the null-coalescing
		/// operator, so 0 means not cloned yet.
		/// </summary>
		public Filter CloneFilter(Filter filter, MassCloneDialogResult dialogRes)
		{
			if(filter == null) throw new ArgumentNullException("filter");
			var cloneId = fltersCloned.FirstOrDefault(x => x.Item1 == filter.Id)?.Item2 ?? 0;
			if(cloneId != 0)
			{
				return cloneId.GetFilter();
			}
			
			var clon = dialogRes.CloneByCustomFilter
				? CloneByCustomFilter(filter, dialogRes.CustomFilter, dialogRes.GetNewFilterName(filter.Name))
				: CloneByCriteria(filter, dialogRes.PlayerPosition, dialogRes.VillainPosition, dialogRes.EffStackOnFirstActionRange, dialogRes.IsStacksizeInBB, dialogRes.IsEffStackAmongVpiped, dialogRes.PlayersCount, dialogRes.GetNewFilterName(filter.Name));
			// The mapping is recorded before the save, and the overwrite block below relies on it.
			fltersCloned.Add(new Tuple<int, int>(filter.Id, clon.Id));
			clon.SaveEntity();

            // For each other filter with the same name, the mapping for the original is redirected
            // to that filter's id and the repository overwrites it with the clone. The method
            // still returns clon.
            if (dialogRes.OverwriteExistingFiltersWithSameName)
            {
                foreach (Filter o in filterRepository.ListObjects.Where(x => x.Name == clon.Name && clon != x).ToList())
                {
                    Tuple<int, int> c = fltersCloned.FirstOrDefault(x => x.Item2 == clon.Id);
                    if (c != null)
                    {
                        fltersCloned.Remove(c);
                        fltersCloned.Add(new Tuple<int, int>(c.Item1, o.Id));
                    }
                    filterRepository.Overwrite(clon, o);
                }
            }

            return clon;
        }
        
        /// <summary>
        /// Applies each narrowing the same way SetDisplayOptions decides it. A player position is
        /// stored as a hand option, and every preflop action of the player is widened to all
        /// positions, leaving the hand option as the only position limit. A villain position
        /// replaces the positions on the other preflop actions.
        /// </summary>
        public Filter CloneByCriteria(Filter filterToClone
             , Positions playerPosition
             , Positions villainPosition
		     , Range playerEffStacksize
		     , bool isEffStackInBB
		     , bool isEffStackAmongVpiped
		     , Range playersCount
		     , string newFilterName)
		{
			if(filterToClone == null) throw new ArgumentNullException("filterToClone");
			Filter clon = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone, false);
			if(playerPosition > 0 && playerPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
			{
				clon.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (double)playerPosition);
				clon.GetAllActions(Streets.Preflop)
					.Where(x => x.IsPlayersAction)
					.ForEach(x => x.Positions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
			}
			if(villainPosition > 0 && villainPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
			{
				clon.GetAllActions(Streets.Preflop)
					.Where(x => !x.IsPlayersAction)
					.ForEach(x => x.Positions = villainPosition);
			}
			if(!playerEffStacksize.IsZeroToInf)
			{
                // Only the first player actions get stack bounds. The left bound is skipped when
                // it is about zero and the right one when it is infinite. Example: range 20 to
                // infinity, in BB, not among VPIP'ed, sets only StacksizeInBBLeft to 20.
                foreach (ActionInFilter action in clon.GetFirstActions(x => x.IsPlayersAction).NotNull())
                {
                    if (!playerEffStacksize.Left.IsAlmostZero())
                    {
						action.Pars.AddOrSet(isEffStackAmongVpiped ? (isEffStackInBB ? ActionParameters.StacksizeBBAmongVpipedLeft : ActionParameters.StacksizeAmongVpipedLeft) : (isEffStackInBB ? ActionParameters.StacksizeInBBLeft : ActionParameters.StacksizeLeft), playerEffStacksize.Left);
                    }
                    if (!Double.IsPositiveInfinity(playerEffStacksize.Right))
                    {
                        action.Pars.AddOrSet(isEffStackAmongVpiped ? (isEffStackInBB ? ActionParameters.StacksizeBBAmongVpipedRight : ActionParameters.StacksizeAmongVpipedRight) : (isEffStackInBB ? ActionParameters.StacksizeInBBRight : ActionParameters.StacksizeRight), playerEffStacksize.Right);
                    }
                }
			}

			// The left bound is written unless it is about 2, and the right bound only when it is
			// below 9.999999, which excludes 10. Example: 3 to 6 writes both bounds, and 2 to 6
			// writes only the right one.
			if(!playersCount.IsFrom2To10)
			{
				if(!playersCount.Left.IsAlmostEqual(2))
				{
					clon.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandLeft, playersCount.Left.RoundDeviation());
				}
				if(playersCount.Right < 9.999999)
				{
					clon.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandRight, playersCount.Right.RoundDeviation());
				}
			}
			return clon;
		}

		/// <summary>
		/// The clone is made first, and the template's streets, hand options and hand strength are
		/// then laid over it.
		/// </summary>
		Filter CloneByCustomFilter(Filter filterToClone, Filter template, string newFilterName)
		{
			if(filterToClone == null) throw new ArgumentNullException("filterToClone");
			if(template == null) throw new ArgumentNullException("template");
			Filter clon = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone);
            ImposeActionOnFilter(clon, template);
			return clon;
		}
		
		/// <summary>
		/// Works on ObjectCopierProto's clone of the template, so rows and actions inserted into
		/// the filter come from that copy. Action rows are matched by index on each street:
		/// existing rows get their actions imposed, and extra template rows are appended.
		/// Non-default street details and hand strength replace the filter's values, and hand
		/// options are merged key by key.
		/// </summary>
		public Filter ImposeActionOnFilter(Filter filter, Filter template)
		{
			if(filter == null) throw new ArgumentNullException("filter");
			if(template == null) throw new ArgumentNullException("template");
			template = new ObjectCopierProto().Clone(template);
			foreach (var ft in template.Streets)
			{
				if(ft.ActionRows.Count > 0)
				{
					var templates = ft.ActionRows;
					var items = filter.GetOrCreateStreetOptions(ft.Street).ActionRows;
					foreach (var actionTempate in templates)
					{
						var index = templates.IndexOf(actionTempate);
						if(items.Count > index)
						{
							ImposeAction(actionTempate.Actions, items.ElementAt(index).Actions);
						} else
						{
							items.Add(actionTempate);
						}
					}
				}
				if(ft.StreetDetails != null && !ft.StreetDetails.IsDefault())
				{
					filter.GetOrCreateStreetOptions(ft.Street).StreetDetails = ft.StreetDetails;
				}
			}
			if(!template.IsHandOptionsDefault())
			{
				template.HandOptions.ForEach(x => filter.HandOptions.AddOrSet(x.Key, x.Value));
			}
            if(!template.HandStregth.IsDefault())
            {
                filter.HandStregth = template.HandStregth;
            }
			return filter;
		}
		
		/// <summary>
		/// Replaces the filter's actions by position. Template action i overwrites filter action i,
		/// and template actions past the filter's length are appended. Example: a template with 2
		/// actions and a filter with 3 replaces the first two and keeps the third.
		/// </summary>
		public void ImposeAction(List<ActionInFilter> actionsTemplate, List<ActionInFilter> actionsInFilter)
		{
			foreach (var actionTemplate in actionsTemplate)
			{
				var index = actionsTemplate.IndexOf(actionTemplate);
				if(actionsInFilter.Count > index)
				{
					actionsInFilter.RemoveAt(index);
					actionsInFilter.Insert(index, actionTemplate);
				} else
				{
					actionsInFilter.Add(actionTemplate);
				}
			}
		}
    }
}
