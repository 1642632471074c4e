using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	[ProtoBuf.ProtoContract]
	public class ConfigCurrencies : global::Common.SingleFileObject<ConfigCurrencies>
	{
		#region static

		public static AmountUnits MainUnits;
		private static ConfigCurrencies instance;
		public static ConfigCurrencies I
		{
			get { return instance ?? (instance = new ConfigCurrencies().Load()); }
		}

		static ConfigCurrencies ()
		{
			 MainUnits = I.MainCurrency.ToAmountUnits();
			// The handler reads its argument, so it converts the currency of the published
			// instance.
			Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigCurrencies>>().Subscribe(instance => MainUnits = instance.MainCurrency.ToAmountUnits());
		}

		#endregion

		#region Properties

		/// <summary>
		/// Protobuf tags 1 to 4 identify these values in stored files, so renumbering one would map
		/// existing data to a different member.
		/// </summary>
		private double euroToUsdRatio;
		[ProtoBuf.ProtoMember(1)]
		public double EuroToUsdRatio
		{
			get { return euroToUsdRatio; }
			set { euroToUsdRatio = value; }
		}

		private double pountToUsdRatio;
		[ProtoBuf.ProtoMember(2)]
		public double PountToUsdRatio
		{
			get { return pountToUsdRatio; }
			set { pountToUsdRatio = value; }
		}

		private Currencies mainCurrency;
		[ProtoBuf.ProtoMember(3)]
		public Currencies MainCurrency
		{
			get { return mainCurrency; }
			set { mainCurrency = value; }
		}

		private double yuanToUSDRatio;
		[ProtoBuf.ProtoMember(4)]
		public double YuanToUSDRatio
		{
			get { return yuanToUSDRatio; }
			set { yuanToUSDRatio = value; }
		}
		#endregion
	}
}
