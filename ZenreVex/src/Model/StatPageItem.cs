using System;
using System.Linq;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// One element placed on a stat page: a stats table, a nested popup with its own tabs, a
	/// diagram, a hands or notes container.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatPageItem : ProtoObject
	{
		[ProtoMember(1)]
		public ProtoObject Content;

		[ProtoMember(2)]
		public bool IsDisplayOptionsHidden;

		/// <summary>
		/// Where the item stands on its page; a NaN width or height means it takes the size of its
		/// content.
		/// </summary>
		public Rect Bounds;

		/// <summary>
		/// Bounds as saved: x, y, width and height.
		/// </summary>
		[ProtoMember(3, OverwriteList = true)]
		private double[] SavedBounds
		{
			get { return new[] { Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height }; }
			set { Bounds = new Rect(value[0], value[1], value[2], value[3]); }
		}

		/// <summary>
		/// When the item is shown over a table; null shows it always.
		/// </summary>
		[ProtoMember(4)]
		public DisplayOptions DisplayOptions;

		/// <summary>
		/// Tells the item from the others of its page, so a moved item keeps its saved offset.
		/// </summary>
		[ProtoMember(5)]
		public Guid IdInPage;

		/// <summary>
		/// The border drawn around the item.
		/// </summary>
		[ProtoMember(6)]
		public BorderOptions Border;

		/// <summary>
		/// The filter a preflop diagram shows; null for other contents.
		/// </summary>
		public int? ContentFilterId => (Content as PreflopDiagramOptions)?.FilterId;

		/// <summary>
		/// A stats table with cells that stay when statistics are not allowed at the table (the
		/// nickname, stack sizes, the notes icon).
		/// </summary>
		public bool ShouldBeShownIfStatisticsProhibited => (Content as StatsTable)?.Cells.Any(x => x.Content is Interfaces.IShoudBeShownIfStatisticsProhibited) == true;

		/// <summary>
		/// The item belongs on the hero's own HUD: a stats table with a cell marked to show only on
		/// the hero.
		/// </summary>
		public bool ShowOnHero()
		{
			return (Content as StatsTable)?.Cells.Any(x => x.ShowOnlyOnHero) == true;
		}

		/// <summary>
		/// The item's display options, made default first when it has none.
		/// </summary>
		public DisplayOptions GetOrCreateDisplayOptions()
		{
			return DisplayOptions ?? (DisplayOptions = new DisplayOptions());
		}
	}
}
