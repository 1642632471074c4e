/*
 * An empty root for the protobuf-net type hierarchy. Each ProtoInclude maps a tag number to a
 * subtype, so a member declared as ProtoObject can be written and read back as the concrete cell
 * content, container, popup, or MultiEntity it holds.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Common
{
	/// <summary>
	/// These tag numbers are part of the stored format and must keep their meaning; a new subtype
	/// needs a number not already used here.
	/// </summary>
	[Serializable]
	[ProtoInclude(118, typeof(SystemStatCellContent)),
	 ProtoInclude(117, typeof(HandsCounterCellContent)),
	 ProtoInclude(112, typeof(HandStrengthCardCell)),
	 ProtoInclude(108, typeof(HandsContainer)),
	 ProtoInclude(109, typeof(PreflopDiagramOptions)),
	 ProtoInclude(114, typeof(HandStrengthCard)),
	 ProtoInclude(111, typeof(PostflopDiagramCellContent)),
	 ProtoInclude(110, typeof(Popup)),
	 ProtoInclude(116, typeof(BadgeCellContent)),
	 ProtoInclude(115, typeof(NotesIconCellContent)),
	 ProtoInclude(107, typeof(MultiEntity)), ProtoContract, ProtoInclude(106, typeof(NotesContainer)),
	 ProtoInclude(105, typeof(StatCellContent)), ProtoInclude(101, typeof(TextCellContent)),
	 ProtoInclude(102, typeof(StatsTable)),
	 ProtoInclude(103, typeof(StatPageItem)),
	 ProtoInclude(113, typeof(HandStrengthCardOperator))]
	public class ProtoObject
	{
	}
}
