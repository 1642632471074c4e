/*
 * Supplies the display text used for a null choice in a combo box.
 */
using System.Runtime.CompilerServices;

namespace Common
{
    public class NullHelper
    {
        public static string NullComboStringValue 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "(None)"; }
        }
    }
}
