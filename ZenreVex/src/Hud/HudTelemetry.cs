/*
 * Reports the HUD data view settings as telemetry properties, each keyed by its setting's name
 * with its value as a string; the two minimum-opportunity counts are written in the invariant
 * culture so they read the same under any locale.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenreVex.Config;

namespace ZenreVex.Hud
{
    public static class HudTelemetry
    {
        /// <summary>
        /// The HUD data settings in effect, one telemetry property per setting, named as the
        /// setting.
        /// </summary>
        public static Dictionary<string, string> GetProperties()
        {
            // The configuration is read once, so every property comes from the same settings
            // object.
            var config = ConfigHudDataView.I;
            return new Dictionary<string, string>
            {
                { nameof(ConfigHudDataView.ShowOpportunities), config.ShowOpportunities.ToString() },
                { nameof(ConfigHudDataView.ShowAutoVsHero), config.ShowAutoVsHero.ToString() },
                { nameof(ConfigHudDataView.MinOppsToShowAutoVsHero), config.MinOppsToShowAutoVsHero.ToString(CultureInfo.InvariantCulture) },
                { nameof(ConfigHudDataView.MinOppsToSubstituteByAutoVsHero), config.MinOppsToSubstituteByAutoVsHero.ToString(CultureInfo.InvariantCulture) },
                { nameof(ConfigHudDataView.AddLeadingZeroToSingleDigitStats), config.AddLeadingZeroToSingleDigitStats.ToString() }
            };
        }
    }
}
