using System;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// The HUD profile and the popup profile a new install starts with: one table of VPIP and PFR.
	/// </summary>
	public static class DefaultProfiles
	{
		/// <summary>
		/// Makes and saves the HUD profile when no HUD profile is loaded and the popup profile when
		/// no popup profile is, with their filters; a loaded filter of the same name is used as it is.
		/// </summary>
		public static void CreateIfNone()
		{
			Repository<HudProfile> huds = Workflow.GetOrThrow<Repository<HudProfile>>();
			Repository<PopupProfile> popups = Workflow.GetOrThrow<Repository<PopupProfile>>();
			if (huds.ListObjects.Count > 0 && popups.ListObjects.Count > 0)
				return;

			Repository<Filter> filters = Workflow.GetOrThrow<Repository<Filter>>();
			Filter[] stats = { GetOrCreateFilter(filters, "VPIP", ActionTypes.Call, ActionTypes.Raise), GetOrCreateFilter(filters, "PFR", ActionTypes.Raise) };
			if (huds.ListObjects.Count == 0)
				huds.AddObject(new HudProfile { Id = IdHelper.GenerateUniqueId(), Name = "Default HUD", Popup = CreatePopup("HUD", stats, false) }.SaveEntity());
			if (popups.ListObjects.Count == 0)
				popups.AddObject(new PopupProfile { Id = IdHelper.GenerateUniqueId(), Name = "Default popup", Popup = CreatePopup("Main", stats, true) }.SaveEntity());
		}

		/// <summary>
		/// A preflop filter whose case is the player's first action being one of playersActions,
		/// unraised or after one raise.
		/// </summary>
		static Filter GetOrCreateFilter(Repository<Filter> filters, string name, params ActionTypes[] playersActions)
		{
			Filter filter = filters.GetByName(name);
			if (filter != null)
				return filter;

			filter = new Filter { Id = IdHelper.GenerateUniqueId(), Name = name };
			StreetFilterOptions preflop = filter.GetOrCreateStreetOptions(Streets.Preflop);
			foreach (bool afterRaise in new[] { false, true })
			{
				foreach (ActionTypes type in playersActions)
				{
					var row = new ActionRow();
					if (afterRaise)
						row.Actions.Add(new ActionInFilter(ActionTypes.Raise, false));
					row.Actions.Add(new ActionInFilter(type, true));
					preflop.ActionRows.Add(row);
				}
			}
			filters.AddObject(filter);
			return filter.SaveEntity();
		}

		/// <summary>
		/// One page with a table of a column per filter: its value, under its name when withNames.
		/// </summary>
		static Popup CreatePopup(string pageName, Filter[] filters, bool withNames)
		{
			var table = new StatsTable(filters.Length, withNames ? 2 : 1);
			for (int i = 0; i < filters.Length; i++)
			{
				if (withNames)
					table.Cells.Add(new StatsTableCell(i, 0, new TextCellContent(filters[i].Name)));
				table.Cells.Add(new StatsTableCell(i, table.RowCount - 1, new StatCellContent<Filter>(filters[i])));
			}

			var item = new StatPageItem { Content = table, Bounds = new Rect(10, 10, double.NaN, double.NaN), IdInPage = Guid.NewGuid() };
			return new Popup(new[] { new StatPage { Name = pageName, StatPageItems = { item } } });
		}
	}
}
