using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// One tab of a popup; its Name is the tab title.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatPage : MultiEntity
	{
		[ProtoMember(1)]
		public List<StatPageItem> StatPageItems = new List<StatPageItem>();

		/// <summary>
		/// The tab title, kept as the Name.
		/// </summary>
		public string Title
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// The first stats table placed directly on this page, or null when there is none.
		/// </summary>
		public StatsTable FirstTable
		{
			get { return GetStatsTables().FirstOrDefault(); }
		}

		/// <summary>
		/// The stats tables placed directly on this page, in item order; tables inside nested
		/// popups are not included.
		/// </summary>
		public IEnumerable<StatsTable> GetStatsTables()
		{
			return StatPageItems.Select(x => x.Content).OfType<StatsTable>();
		}

		/// <summary>
		/// The popups (inner tab sets) placed directly on this page, in item order.
		/// </summary>
		public IEnumerable<Popup> GetChildPopups()
		{
			return StatPageItems.Select(x => x.Content).OfType<Popup>();
		}

		/// <summary>
		/// A deep copy of the page, its items included.
		/// </summary>
		public StatPage Clone()
		{
			return this.CloneByProto();
		}

		/// <summary>
		/// The item of this page that holds the given table, or null when the table is not on this
		/// page.
		/// </summary>
		public StatPageItem GetStatPageItem(StatsTable table)
		{
			return StatPageItems.FirstOrDefault(x => x.Content != null && ReferenceEquals(x.Content, table));
		}
	}
}
