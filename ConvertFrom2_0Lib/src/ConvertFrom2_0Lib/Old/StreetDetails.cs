using System;
using Common;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Conditions of a 2.0 filter on the start of a street: how many players and how large a pot
	/// it began with. A right bound of -1 means no upper bound.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StreetDetails
	{
		/// <summary>
		/// Every bound is required, so a stored 0 is not replaced by the initial value on load.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public double PlayersLeft = 2;

		[ProtoMember(2, IsRequired = true)]
		public double PlayersRight = 10;

		[ProtoMember(3, IsRequired = true)]
		public double InitialPotLeft = 0;

		[ProtoMember(4, IsRequired = true)]
		public double InitialPotRight = -1;

		/// <summary>
		/// True when neither range restricts anything: 2 to 10 players and a pot from 0 up.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return PlayersLeft.IsAlmostEqual(2) && PlayersRight.IsAlmostEqual(10)
					&& InitialPotLeft.IsAlmostEqual(0) && (InitialPotRight.IsAlmostEqual(-1) || InitialPotRight.IsAlmostEqual(double.MaxValue));
			}
		}
	}
}
