using System;
using System.Diagnostics;
using Gurock.SmartInspect;

namespace Common.Helpers
{
    public static class UrlHelper
    {
        /// <summary>
        /// Opens the address in the default browser. A failure (no browser, bad address) is written
        /// to the session, when one is given, instead of being thrown.
        /// </summary>
        public static void OpenUrl(string url, Session session = null)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                session?.LogException("Could not open " + url, ex);
            }
        }
    }
}
