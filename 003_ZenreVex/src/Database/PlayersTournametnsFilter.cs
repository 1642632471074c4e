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
		public Range HandsRange;

		[ProtoMember(2)]
		public Range VpipRange;

		[ProtoMember(3)]
		public Range PfrRange;

		[ProtoMember(4)]
		public Range WonRange;

		[ProtoMember(5)]
		public Range RoiRange;

		[ProtoMember(6)]
		public Range TournamentsCountRange;

		public bool IsDefault() => HandsRange.IsZeroToInf &&
									VpipRange.IsFrom0To100 && PfrRange.IsFrom0To100 && WonRange.IsInfToInf &&
									RoiRange.IsInfToInf && TournamentsCountRange.IsZeroToInf;
	}
}
