using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Model.Logical
{
    /// <summary>
    /// A HUD profile prepared for checking live hands: the filters its display options name,
    /// ready to tell which players hit them in the hand so far.
    /// </summary>
    public class HudPopupProfileProxy
    {
        public readonly HudProfile HudProfile;

        /// <summary>
        /// One for each display filter of the profile's items and cells that hands can be checked
        /// for.
        /// </summary>
        public readonly List<FilterCheckProxy> DisplayFiltersProxies;

        public HudPopupProfileProxy(HudProfile hudProfile, FilterCheckProxyProvider filterCheckProxyProvider)
        {
            HudProfile = hudProfile;

            var items = hudProfile.Popup.GetAllStatPageItems();
            var displayOptions = items.Select(x => x.DisplayOptions)
                .Concat(items.Select(x => x.Content).OfType<StatsTable>().SelectMany(x => x.Cells).Select(x => x.DisplayOptions))
                .NotNull();

            DisplayFiltersProxies = displayOptions
                .SelectMany(x => x.GetDisplayFiltersIds())
                .Distinct()
                .Select(filterCheckProxyProvider.GetProxyReference)
                .NotNull()
                .ToList();
        }
    }
}
