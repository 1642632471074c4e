using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Ids for new saved entities. An id of 0 means "no entity", so it is never given.
    /// </summary>
    public static class IdHelper
    {
        static readonly object sync = new object();
        static readonly HashSet<int> generated = new HashSet<int>();

        /// <summary>
        /// A random positive id from a new Guid, so ids made in different runs are unlikely to
        /// meet; within one run an id is never given twice.
        /// </summary>
        public static int GenerateUniqueId()
        {
            lock (sync)
            {
                while (true)
                {
                    int id = BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0) & int.MaxValue;
                    if (id != 0 && generated.Add(id))
                        return id;
                }
            }
        }
    }
}
