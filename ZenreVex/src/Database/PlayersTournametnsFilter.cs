using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Database
{
	/// <summary>
	/// Saved bounds for each tournament stat filter. IsDefault is true only when every range still
	/// has its widest default bounds.
	/// </summary>
	[ProtoContract]
	public class PlayersTournametnsFilter
	{
		[ProtoMember(1)]
		public Range HandsRange { get; set; }

		[ProtoMember(2)]
		public Range VpipRange { get; set; }

		[ProtoMember(3)]
		public Range PfrRange { get; set; }

		[ProtoMember(4)]
		public Range WonRange { get; set; }

		[ProtoMember(5)]
		public Range RoiRange { get; set; }

		[ProtoMember(6)]
		public Range TournamentsCountRange { get; set; }

		public bool IsDefault() => HandsRange.IsZeroToInf &&
									VpipRange.IsFrom0To100 && PfrRange.IsFrom0To100 && WonRange.IsInfToInf &&
									RoiRange.IsInfToInf && TournamentsCountRange.IsZeroToInf;
	}
}
