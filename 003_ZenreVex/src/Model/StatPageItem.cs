using System;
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
	}
}
