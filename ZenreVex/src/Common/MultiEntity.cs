/*
 * Base class for named entities that protobuf-net stores polymorphically beneath ProtoObject.
 * Class-level ProtoInclude tags identify each subtype in the stream, and ProtoMember tags 1 to 8
 * identify this class's own fields. Entities sort by name, and a non-blank PackId marks one as
 * locked.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Common
{
	/// <summary>
	/// The ProtoInclude numbers, not the order of the attributes, decide which subtype stored data
	/// is read back as. Changing or reusing one makes saved data load as another type, and they
	/// must not clash with the ProtoMember tags 1 to 8.
	/// </summary>
	[Serializable]
	[ProtoInclude(22, typeof(ExpressionStat)),
	 ProtoInclude(14, typeof(PopupProfile)),
	 ProtoInclude(13, typeof(HudProfile)),
	 ProtoInclude(16, typeof(TemplatedBorder)),
	 ProtoInclude(15, typeof(PlayerTypeProfile)),
	 ProtoInclude(10, typeof(Filter)),
	 ProtoContract,
	 ProtoInclude(12, typeof(StatPage)),
	 ProtoInclude(11, typeof(FilterGroup)),
	 ProtoInclude(23, typeof(Badge)),
	 ProtoInclude(21, typeof(Template<CellBackground>)),
	 ProtoInclude(25, typeof(PlayerAlias)),
	 ProtoInclude(24, typeof(RangeResearch.RangeReport)),
	 ProtoInclude(18, typeof(TemplatedFont)),
	 ProtoInclude(17, typeof(TemplatedBackground)),
	 ProtoInclude(20, typeof(Template<FontOptions>)),
	 ProtoInclude(19, typeof(Template<BorderOptions>))]
	public class MultiEntity : ProtoObject, IComparable<MultiEntity>, IHasId
	{
		int id;
		string name;
		bool isBase;
		string description;

		[ProtoMember(5)]
		public string PackId;

		[ProtoMember(6)]
		public string PackName;

		[ProtoMember(7)]
		public bool IsHiddenInEditor;

		[ProtoMember(8)]
		public bool ShouldBeRemovedIfNotPurchased;

		/// <summary>
		/// pathDirectory has no ProtoMember tag, so it is not in the protobuf stream and is null
		/// after protobuf deserialization.
		/// </summary>
		string pathDirectory;

		[ProtoMember(1)]
		public int Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return id; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { id = value; }
		}

		[ProtoMember(2)]
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return name; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { name = value; }
		}

		[ProtoMember(3)]
		public bool IsBase
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isBase; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { isBase = value; }
		}

		[ProtoMember(4)]
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return description; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { description = value; }
		}

		/// <summary>
		/// The id statistics are kept under.
		/// </summary>
		public int ShortId => Id;

		/// <summary>
		/// Null, empty, or whitespace-only PackId means unlocked; any other value means locked.
		/// </summary>
		public bool IsLocked { [MethodImpl(MethodImplOptions.NoInlining)] get { return !String.IsNullOrWhiteSpace(PackId); } }

		public string PathDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return pathDirectory; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { pathDirectory = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int CompareTo(MultiEntity other)
		{
			// Null sorts before any entity. Names compare ordinally by character code, so "Zeta"
			// sorts before "alpha", and two null names compare equal.
			if (other == null)
				return 1;
			return String.Compare(Name, other.Name, StringComparison.Ordinal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Can return null when no name is set.
			return Name;
		}
	}
}
