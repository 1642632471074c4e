using System;
using System.Collections.Generic;
using ClientServerCommon;
using ZenreVex.ParseAndProcess;

namespace ZenreVex
{
	/// <summary>
	/// What the licence server's answers allow. Until an answer lists a pack as purchased, no pack
	/// is.
	/// </summary>
	public static class LicenseProvider
	{
		public static readonly HashSet<string> PurchasedPacksIds = new HashSet<string>();

		/// <summary>
		/// The last answers of the licence server; null until one has come.
		/// </summary>
		public static LicenseInfoAnswer LicenseInfoAnswer;

		public static TrialInfoAnswer TrialInfoAnswer;

		/// <summary>
		/// Opens the answers; set with them.
		/// </summary>
		public static StreamDecryptor Decryptor;

		public static bool IsPackPurchased(string packId)
		{
			return packId != null && PurchasedPacksIds.Contains(packId);
		}

		/// <summary>
		/// Whether the hand falls within what the trial or subscription allows. With neither an
		/// active trial nor an active subscription the free limits apply: a tournament buy-in up
		/// to 13.00, a limit big blind up to 2.00, a no-limit big blind up to 0.25.
		/// </summary>
		public static bool Hits(Hand hand, TrialInfo trial, SubscriptionInfo subscription)
		{
			if (trial != null && trial.IsActive && trial.DateEnds > DateTime.Now)
				return true;

			if (subscription != null && subscription.IsActive && subscription.DateEnds > DateTime.Now)
				return WithinLimits(hand, subscription.MaxBuyinInCents, subscription.LimCashMaxBb, subscription.NlCashMaxBb);

			return WithinLimits(hand, 1300D, 200D, 25D);
		}

		static bool WithinLimits(Hand hand, double maxBuyInInCents, double limitMaxBbInCents, double noLimitMaxBbInCents)
		{
			if (hand.IsTourney)
				return hand.TournamentInfo.BuyIn * 100D <= maxBuyInInCents;
			if (hand.IsLimit)
				return hand.BBAmount * 100D <= limitMaxBbInCents;
			return hand.BBAmount * 100D <= noLimitMaxBbInCents;
		}
	}
}
