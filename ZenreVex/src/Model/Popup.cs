using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A set of tabs (stat pages). A page may hold further popups, which give inner tabs.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Popup : ProtoObject
	{
		[ProtoMember(1)]
		public List<StatPage> StatPages = new List<StatPage>();

		[ProtoMember(2)]
		public string Background;

		[ProtoMember(3)]
		public PopupTabsPlacement TabsPlacement;

		/// <summary>
		/// The tabs are drawn in the smaller size.
		/// </summary>
		[ProtoMember(4)]
		public bool IsSmallerTabsSize;

		public Popup()
		{
		}

		/// <summary>
		/// A popup of the given pages, as one made to show a single page of another popup.
		/// </summary>
		public Popup(IEnumerable<StatPage> statPages)
		{
			StatPages = statPages.ToList();
		}

		/// <summary>
		/// The tab of this popup with the given name, compared trimmed and case-insensitively;
		/// null when there is none. Inner tabs are not searched.
		/// </summary>
		public StatPage GetStatPage(string name)
		{
			return StatPages.FirstOrDefault(x => IsSameName(x.Name, name));
		}

		/// <summary>
		/// The inner tab named innerTab inside the tab named tab, looked up in the popups placed on
		/// that tab; null when either is missing.
		/// </summary>
		public StatPage GetStatPage(string tab, string innerTab)
		{
			return GetStatPage(tab)?.GetChildPopups()
				.Select(x => x.GetStatPage(innerTab))
				.FirstOrDefault(x => x != null);
		}

		/// <summary>
		/// Every item on every tab, inner tabs included.
		/// </summary>
		public List<StatPageItem> GetAllStatPageItems()
		{
			var items = new List<StatPageItem>();
			foreach (var item in StatPages.SelectMany(x => x.StatPageItems))
			{
				items.Add(item);
				var innerPopup = item.Content as Popup;
				if (innerPopup != null)
					items.AddRange(innerPopup.GetAllStatPageItems());
			}
			return items;
		}

		/// <summary>
		/// Every cell of every stats table on every tab, inner tabs included.
		/// </summary>
		public List<StatsTableCell> GetAllCells()
		{
			return GetAllStatPageItems()
				.Select(x => x.Content)
				.OfType<StatsTable>()
				.SelectMany(x => x.Cells)
				.ToList();
		}

		/// <summary>
		/// The notes containers of every tab, inner tabs included, one for each note group.
		/// </summary>
		public List<NotesContainer> GetAllNotesContainersDistinct()
		{
			return GetAllStatPageItems()
				.Select(x => x.Content)
				.OfType<NotesContainer>()
				.GroupBy(x => x.NoteGroupId)
				.Select(x => x.First())
				.ToList();
		}

		static bool IsSameName(string name1, string name2)
		{
			if (name1 == null || name2 == null) return name1 == name2;
			return string.Equals(name1.Trim(), name2.Trim(), StringComparison.OrdinalIgnoreCase);
		}
	}
}
