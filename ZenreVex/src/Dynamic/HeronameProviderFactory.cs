/*
 * Hands every room the same generic hero-name provider class, constructed with that room.
 */
using ZenreVex.Dynamic.Implementations.Generic;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic
{
    public static class HeronameProviderFactory
    {
        public static IHeronameProvider GetHeronameProvider(Rooms room)
        {
            return new HeronameProviderGeneric(room);
        }
    }
}
