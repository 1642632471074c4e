/*
 * Static checks that decide, per hand, whether the HUD, hand-history saving, mining import and
 * dynamics are permitted under a subscription and a trial. Each method returns true early for its
 * broadest allowance, then falls back to subscription flags, and returns false when no
 * subscription is given. An active trial grants the HUD, dynamics and license hits outright, but
 * grants hand-history saving only when it also allows manual mining.
 */
using ClientServerCommon;
using ZenreVex.ParseAndProcess;
using JalriVo.LiveActions;
using System;

namespace ZenreVex
{
    public class PokerMasterLicenseProvider
    {
        public static PokerMasterLicenseAnswer PokerMasterLicenseAnswer;

        public static bool IsHudAllowed(LiveHandActions liveHand, PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (liveHand == null)
                throw new ArgumentNullException(nameof(liveHand));

            // Tournament hands skip the stake limit entirely.
            if (liveHand.StartHandLive.IsTourney)
                return true;
            
            if (trial != null && trial.IsActive)
                return true;

            // With a straddle, the straddle amount is compared instead of the big blind: a
            // straddle of 4 against a limit of 2 denies the HUD.
            var denominator = liveHand.StartHandLive.HasStraddle
                ? liveHand.StartHandLive.Straddle
                : liveHand.StartHandLive.BBAmount;

            if (license != null)
            {
                // int.MaxValue passes without any comparison.
                if (license.NlCashMaxBb == int.MaxValue)
                    return true;

                return denominator <= license.NlCashMaxBb;
            }

            return false;
        }

        public static bool IsHhSavingAllowed(LiveHandActions liveHand, PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (liveHand == null)
                throw new ArgumentNullException(nameof(liveHand));

            if (trial != null && trial.IsActive && trial.IsManualMiningAllowed)
                return true;

            // Hands with the hero always pass; other hands need manual mining on the subscription.
            if (!liveHand.StartHandLive.HasHero)
            {
                if(license != null)
                    return license.IsManualMiningEnabled;

                return false;
            }

            return true;
        }

        public static bool IsMiningImportAllowed(PokerMasterSubscriptionInfo license, PokerMasterSubscriptionInfo trial)
        {
            if (license != null && license.IsManualMiningEnabled)
                return true;

            return false;
        }

        public static bool IsDynamicsEnabled(PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (trial != null && trial.IsActive)
                return true;

            if (license != null)
                return license.IsDynamicsEnabled;

            return false;
        }

        public static bool HitsLicense(Hand hand, PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (trial != null && trial.IsActive)
                return true;

            // Same rule as hand-history saving, except that a trial only needs to be active.
            if (hand.HasHero)
                return true;
            
            if (license != null)
                return license.IsManualMiningEnabled;

            return false;
        }
    }
}
