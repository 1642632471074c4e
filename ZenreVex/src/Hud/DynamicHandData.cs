/*
 * Carries a hand's game number, room, table window handle and a SideSoftware value as the payload
 * of the DynamicNewHandReceived event; the constructor sets every field, and all of them stay
 * writable afterwards.
 */
using System;
using Microsoft.Practices.Prism.Events;
using ZenreVex;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Microsoft.Practices.Prism;

namespace ZenreVex.Hud
{
	public class DynamicHandData
	{
		private SideSoftware _sideSoftware;
		public long GameNumber;
		public Rooms Room;
		public IntPtr TableHwnd;

		public DynamicHandData(long gameNumber, Rooms room, IntPtr tableHwnd, SideSoftware sideSoftware)
		{
			GameNumber = gameNumber;
			Room = room;
			TableHwnd = tableHwnd;
			_sideSoftware = sideSoftware;
		}

        public SideSoftware SideSoftware
        {
            get
            {
                return _sideSoftware;
            }
            set
            {
                _sideSoftware = value;
            }
        }
    }
}
