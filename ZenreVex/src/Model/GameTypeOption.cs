using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// One of the game types configured by the user; statistics are kept apart per game type,
	/// keyed by Id.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class GameTypeOption
	{
		[ProtoMember(1)]
		public int Id;

		/// <summary>
		/// The hands that belong to this game type.
		/// </summary>
		[ProtoMember(2)]
		public GameType GameType;

		[ProtoMember(3)]
		public FishRegOption FishRegOption = new FishRegOption();

		/// <summary>
		/// The main popup shown for players of this game type; 0 for none.
		/// </summary>
		[ProtoMember(4)]
		public int PopupProfileId;

		public PopupProfile PopupProfile => PopupProfileId.GetEntity<PopupProfile>();

		/// <summary>
		/// The HUD shown over tables of this game type; 0 for none.
		/// </summary>
		[ProtoMember(5)]
		public int HudProfileId;

		public HudProfile HudProfile => HudProfileId.GetEntity<HudProfile>();
	}
}
