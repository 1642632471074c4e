using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Common
{
    public static class KeyExtensions
    {
        private const uint MapVkVkToChar = 2;

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint code, uint mapType);

        /// <summary>
        /// The character the key types on the current keyboard layout without Shift, letters as
        /// capitals; '\0' for a key that types none.
        /// </summary>
        public static char ToChar(this Key key)
        {
            return (char)MapVirtualKey((uint)KeyInterop.VirtualKeyFromKey(key), MapVkVkToChar);
        }

        /// <summary>
        /// The key types a character (a letter, digit, sign or space), not a control character.
        /// </summary>
        public static bool IsText(this Key key)
        {
            char c = key.ToChar();
            return c != '\0' && !char.IsControl(c);
        }
    }
}
