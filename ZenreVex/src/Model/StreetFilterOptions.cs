using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// The action rows a filter sets for one street.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StreetFilterOptions
	{
		[ProtoMember(1)]
		public Streets Street;

		[ProtoMember(2)]
		public List<ActionRow> ActionRows;

		/// <summary>
		/// Null when the street places no condition on how it began.
		/// </summary>
		[ProtoMember(3)]
		public StreetDetails StreetDetails;

		public StreetFilterOptions()
		{
			ActionRows = new List<ActionRow>();
		}

		/// <summary>
		/// True when the street places no condition: no row sets an action and the street details
		/// set no range.
		/// </summary>
		public bool IsDefault()
		{
			return ActionRows.All(x => x.Actions.Count == 0)
				&& (StreetDetails == null || StreetDetails.InitialPlayersCountRange == null && StreetDetails.InitialPotRange == null);
		}
	}
}
