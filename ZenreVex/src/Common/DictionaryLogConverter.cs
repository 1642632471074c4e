/*
 * Formats a Dictionary<TKey, TValue> for logging. It returns "null" for a null object; otherwise
 * AggregateToStr builds one "key: value" text ending in a newline for each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.Common
{
    public class DictionaryLogConverter<TKey, TValue> : ILogConverter
    {
        #region interface implementation
        public string Convert(object obj)
        {
            if (obj == null)
                return "null";
            
            return obj.Cast<Dictionary<TKey, TValue>>().AggregateToStr(x => x.Key.ToString() + ": " + x.Value.ToString() + "\n");
        }

        #endregion interface implementation
    }
}
