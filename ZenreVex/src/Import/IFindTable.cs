using System;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Finds the window of the table a hand was played at.
    /// </summary>
    public interface IFindTable
    {
        /// <summary>
        /// IntPtr.Zero when no open table is the hand's.
        /// </summary>
        IntPtr FindTable(Hand hand);
    }
}
