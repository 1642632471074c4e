using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Model.Logical;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The HUD profiles prepared for live hands, each prepared once and again after it is saved.
    /// </summary>
    public class HudProfileProxyProvider
    {
        private readonly Dictionary<int, HudPopupProfileProxy> proxies = new Dictionary<int, HudPopupProfileProxy>();

        public HudProfileProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(OnHudProfileSaved);
        }

        /// <summary>
        /// Null when no HUD profile has this id.
        /// </summary>
        public HudPopupProfileProxy GetProxy(int hudProfileId)
        {
            lock (proxies)
            {
                if (proxies.TryGetValue(hudProfileId, out var proxy))
                    return proxy;

                var hudProfile = hudProfileId.GetEntity<HudProfile>();
                if (hudProfile == null)
                    return null;

                proxy = new HudPopupProfileProxy(hudProfile, Workflow.Get<FilterCheckProxyProvider>() ?? new FilterCheckProxyProvider());
                proxies.Add(hudProfileId, proxy);
                return proxy;
            }
        }

        private void OnHudProfileSaved(HudProfile hudProfile)
        {
            lock (proxies)
                proxies.Remove(hudProfile.Id);
        }
    }
}
