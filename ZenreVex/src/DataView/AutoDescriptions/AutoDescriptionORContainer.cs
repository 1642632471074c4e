/*
 * An expander that, once loaded, pins its containing window whenever it is expanded, provided that
 * window can be pinned.
 */
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.AutoDescriptions
{
    public class AutoDescriptionORContainer : Expander
    {
        protected override void OnExpanded()
        {
            base.OnExpanded();

            // This is skipped before loading, so an IsExpanded of true set at creation pins no
            // window.
            if (IsLoaded)
            {
                var window = this.FindParentWindow();
                if (window == null)
                {
                    return;
                }

                PinableWindowHelper.PinIfPinable(window);
            }
        }
    }
}
