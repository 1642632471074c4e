/*
 * Names the context properties attached to telemetry, as static strings set by a static
 * constructor. Telemetric.SetContextProperty stores each value's ToString text under one of these
 * names on the shared client context, where it accompanies later telemetry; a null value removes
 * it. So a flag set to true is sent as "True".
 */
namespace ZenreVex.Telemetry
{
    public class TeleProperties
    {
        public static string FingerPrint;
        public static string SerialKey;
        public static string PosgressPasswordType;
        /// <summary>
        /// Each Has flag is its own name, so active and expired states are set and cleared
        /// independently of each other.
        /// </summary>
        public static string HasActiveTrial;
        public static string HasExpiredTrial;
        public static string HasSerialKey;
        public static string HasActiveSubscription;
        public static string HasExpiredSubsctiption;
        public static string NLMaxBB;
        public static string LimMaxBB;
        public static string TrnyMaxBuyIn;
        public static string SideTrackerAIDatabase;
        public static string SideTrackerDatabase;
        public static string IsImporting;
        public static string PgVersion;
        public static string UsesPokerMaster;
        public static string HasActivePokerMasterSubscription;
        public static string HasActivePokerMasterTrial;
        public static string HasExpiredPokerMasterTrial;
        public static string PokerMasterSubscriptionType;

        static TeleProperties()
        {
            // Telemetric sets this at startup to the machine fingerprint, which also serves as
            // user and account id.
            FingerPrint = "Finger print";
            SerialKey = "Serial key";
            PosgressPasswordType = "Postgress password";
            HasActiveTrial = "Has active trial";
            HasExpiredTrial = "Has expired trial";
            HasSerialKey = "Has Serial Key";
            HasActiveSubscription = "Has active subscription";
            HasExpiredSubsctiption = "Has expired subscription";
            NLMaxBB = "NL max bb";
            LimMaxBB = "LIM max bb";
            TrnyMaxBuyIn = "Tourney max buy-in";
            SideTrackerAIDatabase = "Side tracker ai database";
            SideTrackerDatabase = "Side tracker database";
            IsImporting = "Is importing";
            PgVersion = "PostgreSQL version";
            UsesPokerMaster = "Uses PokerMaster";
            HasActivePokerMasterSubscription = "Has Active PokerMaster subscription";
            HasActivePokerMasterTrial = "Has Active PokerMaster trial";
            HasExpiredPokerMasterTrial = "Has Expired PokerMaster trial";
            PokerMasterSubscriptionType = "PokerMaster subscription type";
        }
    }
}
