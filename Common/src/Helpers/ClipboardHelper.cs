/*
 * Puts the given text on the system clipboard, replacing its contents.
 */
using System.Windows;

namespace Common.Helpers
{
    public static class ClipboardHelper
    {
        public static void Copy(string text)
        {
            Clipboard.SetText(text);
        }
    }
}
