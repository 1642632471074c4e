using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic.Implementations.Generic
{
    /// <summary>
    /// The hero name the user set for the room, or else the one taken from the room's imported
    /// hands.
    /// </summary>
    public class HeronameProviderGeneric : IHeronameProvider
    {
        private readonly Rooms room;

        public HeronameProviderGeneric(Rooms room)
        {
            this.room = room;
        }

        public string GetHeroname()
        {
            return ConfigRooms.I.GetHeroname(room) ?? ConfigHeronames.I.GetHeroname(room);
        }
    }
}
