/*
 * Row object for a hand shown in a tab. It wraps a HandViewProps and holds net won, EV net won and
 * the hero name as settable values that nothing here computes. Hand and DatePlayed are read
 * through HandViewProps on every access, so HandViewProps must be set before they are read.
 */
#region

using System;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess;

#endregion

namespace ZenreVex.DataView
{
    public class HandInTabsData
    {
        private HandViewProps handViewProps;
        private double netWon;
        private double evNetWon;
        private string heroName;

        public HandViewProps HandViewProps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return handViewProps; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { handViewProps = value; }
        }

        /// <summary>
        /// Throws NullReferenceException while HandViewProps is unset; the date sorter reaches
        /// DatePlayed through the same path.
        /// </summary>
        public Hand Hand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HandViewProps.Hand; }
        }

        /// <summary>
        /// Follows the current Hand at read time, so replacing HandViewProps changes this value
        /// too.
        /// </summary>
        public DateTime DatePlayed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Hand.DatePlayed; }
        }

        public double NetWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return netWon; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { netWon = value; }
        }

        public double EvNetWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return evNetWon; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { evNetWon = value; }
        }

        public string Heroname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return heroName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { heroName = value; }
        }
    }
}
