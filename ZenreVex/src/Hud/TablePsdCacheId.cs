using System;

namespace ZenreVex.Hud
{
    /// <summary>
    /// One table's statistics in the tables cache: its window, and whether it is a zoom table,
    /// whose players change every hand.
    /// </summary>
    public struct TablePsdCacheId : IEquatable<TablePsdCacheId>
    {
        public IntPtr TableHwnd;
        public bool IsZoom;

        public bool Equals(TablePsdCacheId other) => TableHwnd == other.TableHwnd && IsZoom == other.IsZoom;

        public override bool Equals(object obj) => obj is TablePsdCacheId other && Equals(other);

        public override int GetHashCode() => TableHwnd.GetHashCode() * 2 + (IsZoom ? 1 : 0);
    }
}
