using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved alias that joins several player accounts under one name.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PlayerAlias : MultiEntity, IPlayersProvider
	{
		[ProtoMember(1)]
		public List<NicknameRoom> Players = new List<NicknameRoom>();

		public IEnumerable<NicknameRoom> GetPlayers()
		{
			return Players;
		}
	}
}
