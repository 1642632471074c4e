/*
 * Names the numeric metrics sent with telemetry events, as static strings set by a static
 * constructor. They serve as keys in the name/value list that Telemetric.TrackEvent turns into a
 * metric map. For example, TrackEvent(TeleEvents.MainWindowLoaded,
 * TeleMetrics.ApplicationLoadingTimeSec, 3.5) sends "App loading (sec)" = 3.5. Several texts carry
 * their unit, which the sent value must match.
 */
namespace ZenreVex.Telemetry
{
    public class TeleMetrics
    {
        public static string ApplicationLoadingTimeSec;
        public static string PlayersInDatabaseCount;
        public static string FirstActivePlayerHandsCount;
        public static string SecondActivePlayerHandsCount;
        public static string ThirdActivePlayerHandsCount;
        public static string ReplayerCustomProfilesCount;
        public static string HandsInDatabaseTotal;
        /// <summary>
        /// Day counts travel as doubles like every other metric, since prepareMap converts each
        /// value to double.
        /// </summary>
        public static string TrialDaysLeft;
        public static string DaysSubscriptionLeft;
        public static string DaysWhenSubscriptionExpired;
        public static string DaysPokerMasterSubscriptionLeft;
        public static string DaysPokerMasterTrialLeft;
        public static string MaxTablesCount;
        public static string MostOftenTablesCount;
        public static string MainRoom;
        public static string HandsPerSecond;
        public static string TotalHands;
        public static string ErrorsCount;
        public static string AvailableMemoryMb;
        public static string UsedMemoryMb;
        public static string ConvertionFromOldTime;


        static TeleMetrics()
        {
            // Seconds, per the text; the conversion metric below is in milliseconds.
            ApplicationLoadingTimeSec = "App loading (sec)";
            PlayersInDatabaseCount = "Player in db count";
            // Distinct names matter here, because prepareMap in Telemetric throws on a repeated
            // key within one event.
            FirstActivePlayerHandsCount = "First active player hands count";
            SecondActivePlayerHandsCount = "Second active player hands count";
            ThirdActivePlayerHandsCount = "Third active player hands count";
            ReplayerCustomProfilesCount = "Replayer custom profiles count";
            HandsInDatabaseTotal = "Hands in db total";
            TrialDaysLeft = "Trial days left";
            DaysSubscriptionLeft = "Days subscription left";
            DaysWhenSubscriptionExpired = "Days subscription expired";
            DaysPokerMasterSubscriptionLeft = "Days PokerMaster subscription left";
            DaysPokerMasterTrialLeft = "Days PokerMaster trial left";
            MaxTablesCount = "Max tables count";
            MostOftenTablesCount = "Most often tables count";
            MainRoom = "Main room";
            HandsPerSecond = "Hands per second";
            TotalHands = "Total hands";
            ErrorsCount = "Errors count";
            // Both memory metrics are in megabytes, per their texts.
            AvailableMemoryMb = "Available memory (mb)";
            UsedMemoryMb = "Used memory (mb)";
            ConvertionFromOldTime = "Convertion from old (ms)";
        }
    }
}
