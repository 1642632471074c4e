using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System;
using System.Linq;

namespace ConvertFrom2_0Lib
{
	/// <summary>
	/// Turns the 2.0 HUDs and popups into HudProfile and PopupProfile entities. Their tabs keep
	/// their titles; each stats table of a tab becomes an item of its page, in the same order.
	/// </summary>
	public class PopupConverter
	{
		public void ConvertHudProfiles()
		{
			RefactoredObjectConverter.ConvertAll<ConvertFrom2_0Lib.Old.HudProfile>(
				Environment.CurrentDirectory + "\\Config\\HudProfiles", ".hprofile",
				oldHud =>
				{
					var hud = new ZenreVex.Model.HudProfile
					{
						Id = oldHud.Id,
						Name = oldHud.Name,
						IsBase = oldHud.IsBase,
						Description = oldHud.Description,
						Popup = ConvertPopup(oldHud.Popup)
					};
					hud.SaveEntity();
				},
				false, new SaveLoadObjectProto(ProtobufOldModel.Model));
		}

		public void ConvertPopups()
		{
			RefactoredObjectConverter.ConvertAll<ConvertFrom2_0Lib.Old.PopupProfile>(
				Environment.CurrentDirectory + "\\Config\\PopupProfiles", ".pprofile",
				oldPopup =>
				{
					var popup = new ZenreVex.Model.PopupProfile
					{
						Id = oldPopup.Id,
						Name = oldPopup.Name,
						IsBase = oldPopup.IsBase,
						Description = oldPopup.Description,
						Popup = ConvertPopup(oldPopup.Popup)
					};
					popup.SaveEntity();
				},
				false, new SaveLoadObjectProto(ProtobufOldModel.Model));
		}

		/// <summary>
		/// A null popup gives one with no tabs.
		/// </summary>
		public ZenreVex.Model.Popup ConvertPopup(ConvertFrom2_0Lib.Old.Popup oldPopup)
		{
			var popup = new ZenreVex.Model.Popup();
			if (oldPopup != null)
				popup.StatPages = oldPopup.Tabs.Select(ConvertTab).ToList();

			return popup;
		}

		public StatPage ConvertTab(PopupTab oldTab)
		{
			return new StatPage
			{
				Name = oldTab.Name,
				StatPageItems = oldTab.Tables.Select(x => new StatPageItem { Content = ConvertStatsTable(x) }).ToList()
			};
		}

		public ZenreVex.Model.StatsTable ConvertStatsTable(ConvertFrom2_0Lib.Old.StatsTable oldTable)
		{
			return new ZenreVex.Model.StatsTable
			{
				ColumnCount = oldTable.ColumnCount,
				RowCount = oldTable.RowCount,
				Cells = oldTable.Cells.Select(ConvertCell).ToList()
			};
		}

		/// <summary>
		/// A filter id wins over an expression stat id, and either over a text; a cell with none
		/// of them stays empty.
		/// </summary>
		public ZenreVex.Model.StatsTableCell ConvertCell(ConvertFrom2_0Lib.Old.StatsTableCell oldCell)
		{
			ProtoObject content = null;
			if (oldCell.FilterId != 0)
				content = new StatCellContent<ZenreVex.Model.Filter> { EntityId = oldCell.FilterId };
			else if (oldCell.ExpressionStatId != 0)
				content = new StatCellContent<ExpressionStat> { EntityId = oldCell.ExpressionStatId };
			else if (oldCell.Text != null)
				content = new TextCellContent { Text = oldCell.Text };

			return new ZenreVex.Model.StatsTableCell
			{
				Column = oldCell.Column,
				Row = oldCell.Row,
				Content = content
			};
		}
	}
}
