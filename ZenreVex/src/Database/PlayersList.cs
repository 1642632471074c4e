/*
 * Stores the players list settings: a cash filter, a tournaments filter, an expanded flag and a
 * nullable cash-selected flag. ConfigPlayersList is a lazily loaded single instance whose fields
 * are saved under protobuf member numbers.
 */
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Database
{
	[ProtoContract]
    public class ConfigPlayersList : global::Common.SingleFileObject<ConfigPlayersList>
	{
		private static ConfigPlayersList _instance;

		public static ConfigPlayersList I => _instance ?? (_instance = new ConfigPlayersList().Load());

		#region Fields

		[ProtoMember(1)]
		public PlayersCashFilter PlayersCashFilter;

		[ProtoMember(2)]
		public PlayersTournametnsFilter PlayersTournamentsFilter;

		/// <summary>
		/// IsRequired makes protobuf-net write this value even when it is false, the default it
		/// would otherwise skip.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public bool IsExpanded;

		/// <summary>
		/// Nullable, so a missing choice (null) stays distinct from false.
		/// </summary>
		[ProtoMember(4)]
		public bool? IsCashSelected;

		#endregion
	}

	/// <summary>
	/// Each bound is a protobuf-stored Range; IsDefault reads all eight of them, so every range
	/// must be set before it is called.
	/// </summary>
	[ProtoContract]
	public class PlayersCashFilter
	{
		#region Properties

		[ProtoMember(1)]
		public Range HandsRange { get; set; }

		[ProtoMember(2)]
		public Range VpipRange { get; set; }

		[ProtoMember(3)]
		public Range PfrRange { get; set; }

		[ProtoMember(4)]
		public Range WonRange { get; set; }

		[ProtoMember(5)]
		public Range WonEvRange { get; set; }

		[ProtoMember(6)]
		public Range WinRateRange { get; set; }

		[ProtoMember(7)]
		public Range EvWinRateRange { get; set; }

		[ProtoMember(8)]
		public Range WonFromHeroRange { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Checks whether every range of the filter has its default bounds.
		/// </summary>
		/// <returns></returns>
		public bool IsDefault() => HandsRange.IsZeroToInf &&
									VpipRange.IsFrom0To100 && PfrRange.IsFrom0To100 && WonRange.IsInfToInf &&
									WonEvRange.IsInfToInf && WinRateRange.IsInfToInf && EvWinRateRange.IsInfToInf &&
									WonFromHeroRange.IsInfToInf;


		#endregion Methods
	}
}
