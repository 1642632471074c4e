/*
 * Counts of each object type that LockConfig wrote into the pack.
 */
using ZenreVex.Model;

namespace LockConfig
{
    public class LockConfigResult
    {
        public int FiltersLocked;
        public int PopupProfilesLocked;
        public int HudProfilesLocked;
        public int ExpressionStatsLocked;
    }
}
