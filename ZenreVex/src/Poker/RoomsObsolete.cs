/*
 * A parallel enum to Rooms with seven members, each carrying ClassName, Abbreviation and Name
 * through fully qualified attribute names.
 */
namespace ZenreVex.Poker
{
    public enum RoomsObsolete
    {
        /// <summary>
        /// For the six members from here down to the one numbered 9, casting through int lands on
        /// the Rooms member with the same number and the same ClassName string.
        /// </summary>
        [ZenreVex.Common.ClassName("PokerStarsTableFrameClass")]
        [ZenreVex.Common.Abbreviation("PS")]
        [ZenreVex.Common.Name("PokerStars")]
        PokerStars = 10,
        [ZenreVex.Common.ClassName("#32770")]
        [ZenreVex.Common.Abbreviation("PP")]
        [ZenreVex.Common.Name("PartyPoker")]
        PartyPoker = 11,
        [ZenreVex.Common.ClassName("PTIODEVICE")]
        [ZenreVex.Common.Abbreviation("IP")]
        [ZenreVex.Common.Name("IPoker")]
        IPoker = 13,
        /// <summary>
        /// This Abbreviation, and the Name on the member numbered 15, differ from the Rooms members
        /// with those numbers, so text lookups by these attributes give different answers in each
        /// enum.
        /// </summary>
        [ZenreVex.Common.ClassName("#32770")]
        [ZenreVex.Common.Abbreviation("888")]
        [ZenreVex.Common.Name("Pacific")]
        Pacific = 14,
        [ZenreVex.Common.ClassName("ATL:099AACD8")]
        [ZenreVex.Common.Abbreviation("WPN")]
        [ZenreVex.Common.Name("WPN")]
        WPN = 15,
        [ZenreVex.Common.ClassName("ApolloRuntimeContentWindow")]
        [ZenreVex.Common.Abbreviation("WNX")]
        [ZenreVex.Common.Name("Winamax")]
        Winamax = 9,
        [ZenreVex.Common.ClassName("Unrecongnized")]
        [ZenreVex.Common.Abbreviation("UNREC")]
        [ZenreVex.Common.Name("Unrecognized  ")]
        Unrecognized = 10
    }
}
