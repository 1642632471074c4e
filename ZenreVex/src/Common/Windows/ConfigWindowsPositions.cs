/*
 * Keeps the last saved placement string for each window, keyed by window title, in a lazily loaded
 * singleton that SingleFileObject persists; the file also declares plain rectangle and point value
 * types.
 */
using System;
using System.Windows;
using Common;
using ZenreVex.Config;
using ProtoBuf;

namespace ZenreVex.Common.Windows
{
    [Serializable]
    [ProtoContract]
    public class ConfigWindowsPositions : SingleFileObject<ConfigWindowsPositions>
    {
        private static ConfigWindowsPositions _i;

        /// <summary>
        /// The first access builds an empty instance and keeps whatever Load returns; later
        /// accesses reuse that cached object.
        /// </summary>
        public static ConfigWindowsPositions I { get { return _i ?? (_i = new ConfigWindowsPositions().Load()); } }

        /// <summary>
        /// Protobuf field number 1 identifies this dictionary in saved data, so changing it would
        /// stop placements saved earlier from loading.
        /// </summary>
        [ProtoMember(1)]
        public SerializableDictionary<string, string> Placements;

        public ConfigWindowsPositions()
        {
            Placements = new SerializableDictionary<string, string>();
        }

        public string GetPlacement(string wndTitle)
        {
            return Placements.GetValue(wndTitle);
        }

        public void SetPlacement(string wndTitle, string placement)
        {
            // Replaces any placement already stored under the same title, so each title holds one
            // string.
            Placements.AddOrSet(wndTitle, placement);
        }
    }

    [Serializable]
    public struct RECT
    {
        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    };

    [Serializable]
    public struct POINT
    {
        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
        public int X;
        public int Y;
    };
}
