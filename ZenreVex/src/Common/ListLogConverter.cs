/*
 * Formats an IList for logging, one item per line. It returns "null" for a null object and "empty"
 * when the list has no items. Otherwise it joins each item's ToString with newlines and drops the
 * trailing one.
 */
using System.Collections;
using Common;

namespace ZenreVex.Common
{
    public class ListLogConverter : ILogConverter
    {
        #region interface implementation
        public string Convert(object obj)
        {
            string str = null;

            if (obj == null)
                return "null";

            foreach (var item in obj.Cast<IList>())
            {
                str += item.ToString() + "\n";
            }

            if (str == null)
                return "empty";

            return str.CutLastChar();
        }

        #endregion interface implementation
    }
}
