namespace ClientServerCommon
{
	/// <summary>
	/// Game type and stakes read from a poker table's window title.
	/// </summary>
	public class TableTitleData
	{
		public bool IsHoldem { get; set; }
		public bool IsOmaha { get; set; }
		public bool IsLimit { get; set; }
		public bool IsPotLimit { get; set; }
		public bool IsCap { get; set; }
		public bool IsTourney { get; set; }
		public double BBAmount { get; set; }
		/// <summary>
		/// Tournament buy-in as written in the title, in cents.
		/// </summary>
		public int BuyinInCents { get; set; }
	}
}
