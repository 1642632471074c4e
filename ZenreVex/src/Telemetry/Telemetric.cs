/*
 * Wraps one shared Application Insights client. The static constructor sets session, user,
 * version, device and fingerprint context, then subscribes to application closing, which sends a
 * final event and flushes, and to manual import start. SetContextProperty edits properties carried
 * on later telemetry. TrackEvent takes metrics as alternating name/value pairs, and TrackEventOnce
 * sends each name at most once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Common.CompositeEvents;
using static Common.Workflow;
using ZenreVex.Hud;
using ZenreVex.Import;
using Microsoft.ApplicationInsights;

namespace ZenreVex.Telemetry
{
    public class Telemetric
    {
        //-----------------------------------------------------
        public static TelemetryClient Main;
        /// <summary>
        /// Names already sent by TrackEventOnce; nothing here removes one.
        /// </summary>
        public static HashSet<string> TrackedOneTimeEvents;
        //-----------------------------------------------------
        static Telemetric()
        {
            TrackedOneTimeEvents = new HashSet<string>();

            Main = new TelemetryClient
            {
                InstrumentationKey = "YOUR_INSTRUMENTATION_KEY"
            };

            // A new GUID at each class initialization gives every run its own session.
            Main.Context.Session.Id = Guid.NewGuid().ToString();
            Main.Context.User.Id = new FingerPrintProvider().GetFingerPrint();
            Main.Context.User.AccountId = Main.Context.User.Id;
            Main.Context.Component.Version = VersionProvider.VersionString.ToString();
            Main.Context.Device.Language = CultureInfo.InstalledUICulture.Name;
            Main.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
            Main.Context.Device.ScreenResolution = $"{SystemParameters.PrimaryScreenWidth}x{SystemParameters.PrimaryScreenHeight}";
            SetContextProperty(TeleProperties.FingerPrint, new FingerPrintProvider().GetFingerPrint());

            EventAggregator.GetEvent<ApplicationClosing>().Subscribe(x =>
            {
                Main.TrackEvent(TeleEvents.ApplicationClosing, HudTelemetry.GetProperties());
                // Flush pushes buffered items out before the process exits.
                Main.Flush();
            });

            EventAggregator.GetEvent<ManualImportStarted>().Subscribe(x => Main.TrackEvent(TeleEvents.ImportStarted));
        }


        public static TelemetryClient SetContextProperty(string property, object value)
        {
            // The stored value is its string form; a null value removes the property.
            if (value == null)
                Main.Context.Properties.Remove(property);
            else
                Main.Context.Properties[property] = value.ToString();
            return Main;
        }


        public static TelemetryClient TrackEvent(string eventName, params object[] metrics)
        {
            // No properties are sent; metrics come from the pairs, or none when the list is empty.
            Main.TrackEvent(eventName, null, prepareMap(metrics));
            return Main;
        }


        public static void TrackEventOnce(string eventName, Dictionary<string, string> properties = null, Dictionary<string, double> metrics = null)
        {
            // Later calls with the same name return at once, even with different properties or
            // metrics.
            if (TrackedOneTimeEvents.Contains(eventName)) return;
            TrackedOneTimeEvents.Add(eventName);
            Main.TrackEvent(eventName, properties, metrics);
        }


        private static Dictionary<string, double> prepareMap(object[] values)
        {

            if (values == null || values.Length == 0) return null;

            var dictionary = new Dictionary<string, double>();
            // Even indexes are names cast to string, odd ones are values: ("Count", 2, "Rate",
            // "1.5") gives Count=2 and Rate=1.5, parsed with a dot whatever the user's culture. An
            // odd count throws on the missing value, and a repeated name throws from Add.
            for (int i = 0; i < values.Length; i += 2)
                dictionary.Add((string)values[i], Convert.ToDouble(values[i + 1], CultureInfo.InvariantCulture));
            return dictionary;
        }
    }
}
