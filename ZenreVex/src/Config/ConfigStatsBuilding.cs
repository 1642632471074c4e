/*
 * Persisted singleton of settings for building statistics, loaded on first access to I.
 */
using Common;

namespace ZenreVex.Config
{
	[System.Serializable]
	[ProtoBuf.ProtoContract]
	[AutoView]
	[Config]
	[ViewModel(typeof(ConfigStatsBuildingViewModel))]
	public class ConfigStatsBuilding : SingleFileObject<ConfigStatsBuilding>
	{
		#region static

		private static ConfigStatsBuilding instance;
		public static ConfigStatsBuilding I => instance ?? (instance = new ConfigStatsBuilding().Load());

		#endregion
		#region Properties

		/// <summary>
		/// IsRequired makes protobuf-net write this value even when it equals the default of false
		/// or 0.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired = true)]
		public bool AutoHeroIsFishOr1RegLeft;

		[ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int MaxBreakDuringSessionMin;

		[ProtoBuf.ProtoMember(3)]
		public bool ExcludePlayMoneyHandsFromStats;

		#endregion
	}
}
