using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 filter, one protobuf file each in Config\Filters. The folder a filter was shown in was
	/// kept apart, as an empty "Name.f" file under Config\Editor\FilterList.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Filter
	{
		[ProtoMember(1)]
		public int Id;

		[ProtoMember(2)]
		public string Name;

		[ProtoMember(3)]
		public bool IsBase;

		[ProtoMember(4)]
		public List<StreetFilterOptions> Streets = new List<StreetFilterOptions>();

		[ProtoMember(5)]
		public Dictionary<HandOptionParameters, double> HandOptions = new Dictionary<HandOptionParameters, double>();

		[ProtoMember(6)]
		public HandStrengthFilter HandStregth = new HandStrengthFilter();

		/// <summary>
		/// Postflop diagram groups; ignored while IsPostflopDiagramGroupsDefault is set.
		/// </summary>
		[ProtoMember(7)]
		public List<int> GroupsIds = new List<int>();

		/// <summary>
		/// The flags below are required, so a stored false is not replaced by the initial true on
		/// load.
		/// </summary>
		[ProtoMember(8, IsRequired = true)]
		public bool IsPostflopDiagramGroupsDefault = true;

		/// <summary>
		/// Board groups; ignored while IsBoardGroupsDefault is set.
		/// </summary>
		[ProtoMember(9)]
		public List<int> BoardGroupsIds = new List<int>();

		[ProtoMember(10, IsRequired = true)]
		public bool IsBoardGroupsDefault = true;

		/// <summary>
		/// Bet sizing buckets; ignored while IsBetSizingGroupsDefault is set.
		/// </summary>
		[ProtoMember(11)]
		public ConfigBetSizing BetSizing = new ConfigBetSizing();

		[ProtoMember(12, IsRequired = true)]
		public bool IsBetSizingGroupsDefault = true;

		[ProtoMember(13)]
		public BuildStatRules BuildStatRules = new BuildStatRules();
	}
}
