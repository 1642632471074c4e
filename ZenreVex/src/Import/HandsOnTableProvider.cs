using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class HandsOnTableProvider : IHandsOnTableProvider
    {
        private readonly List<Hand> hands = new List<Hand>();

        public HandsOnTableProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        /// <summary>
        /// The auto-imported hands the HUD has placed at this table window, newest first.
        /// </summary>
        public List<Hand> GetLastHandsOnTable(IntPtr tableHwnd)
        {
            lock (hands)
                return hands.Where(x => x.TableHwnd == tableHwnd).ToList();
        }

        /// <summary>
        /// The HUD finds a hand's table window after import, so hands are kept whole and matched
        /// by window when asked for.
        /// </summary>
        private void OnHandAutoImported(Hand hand)
        {
            lock (hands)
                hands.Insert(0, hand);
        }
    }
}
