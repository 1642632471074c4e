/*
 * Enumerates poker rooms and attaches metadata to each member through attributes from
 * ZenreVex.Common and ZenreVex.Hud. Every member has an Abbreviation and a Name. Members 0, 9, 10,
 * 11, 13, 14 and 15 also have a ClassName and the Supported marker, every other member has
 * HhConverters, and some members list SideSoftware. The numbers are explicit and do not follow
 * declaration order, so any int cast or comparison uses these numbers and not source position.
 * RoomsPriority is a separate two-level ranking.
 */
namespace ZenreVex.Poker
{
    using ZenreVex.Common;
    using ZenreVex.Hud;

    /// <summary>
    /// Every Abbreviation string is distinct, and so is every Name string, so each of those texts
    /// maps back to exactly one member.
    /// </summary>
    public enum Rooms
    {
        /// <summary>
        /// This member is 0, so default(Rooms), a zero-initialized field and the result of a failed
        /// Enum.TryParse all equal it. It still carries Supported.
        /// </summary>
        [Supported]
        [Abbreviation("Unrecognized")]
        [ClassName("Unrecognized")]
        [Name("Unrecognized")]
        Unrecognized = 0,

        /// <summary>
        /// SideSoftware takes a list of values, and this member lists four, the most of any member.
        /// </summary>
        [Supported]
        [Abbreviation("PS")]
        [ClassName("PokerStarsTableFrameClass")]
        [Name("PokerStars")]
        [SideSoftware(SideSoftware.StarsHelper, SideSoftware.SessionLord, SideSoftware.StarsCaption, SideSoftware.TableOptimizer)]
        PokerStars = 10,

        /// <summary>
        /// This member shares the ClassName "#32770" with the member numbered 14, so that string
        /// alone does not single out one member. Their Abbreviation, Name and SideSoftware differ.
        /// </summary>
        [Supported]
        [Abbreviation("PP")]
        [ClassName("#32770")]
        [Name("PartyPoker")]
        [SideSoftware(SideSoftware.PartyCaption)]
        PartyPoker = 11,

        [Supported]
        [Abbreviation("IP")]
        [ClassName("PTIODEVICE")]
        [Name("IPoker")]
        [SideSoftware(SideSoftware.IPokerTools)]
        IPoker = 13,

        [Supported]
        [Abbreviation("PAC")]
        [ClassName("#32770")]
        [Name("Pacific")]
        [SideSoftware(SideSoftware.PacificCaption, SideSoftware.PacificCaption2)]
        Pacific = 14,

        [Supported]
        [Abbreviation("WPN")]
        [ClassName("ATL:099AACD8")]
        [Name("Winning")]
        [SideSoftware(SideSoftware.WPNTools)]
        WinningPokerNetwork = 15,

        /// <summary>
        /// Declared after 15 but numbered 9. Enum.GetValues sorts members by value, so there it
        /// comes right after 7 and not in source position. It has Supported but no SideSoftware.
        /// </summary>
        [Supported]
        [Abbreviation("WNX")]
        [ClassName("ApolloRuntimeContentWindow")]
        [Name("Winamax")]
        Winamax = 9,

        /// <summary>
        /// The only member without Supported that still has SideSoftware, and it has no ClassName.
        /// No member uses 6 or 8, so (Rooms)6 compiles, but Enum.IsDefined reports false and
        /// ToString yields "6".
        /// </summary>
        [Abbreviation("MGN")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Microgaming")]
        [SideSoftware(SideSoftware.MPNTools)]
        Microgaming = 7,

        /// <summary>
        /// From here to the end, each member carries HhConverters and neither Supported nor
        /// ClassName. Most list PlanetConverter alone.
        /// </summary>
        [Abbreviation("BAAZI")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Baazi")]
        Baazi = 1,

        [Abbreviation("CR")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("CheckRaise")]
        CheckRaise = 2,    

        [Abbreviation("DBG")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Dollaro")]
        Dollaro = 12,

        [Abbreviation("BETS")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("BetSense")]
        BetSense = 3,

        [Abbreviation("MONB")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("MonkeyBet")]
        MonkeyBet = 4,

        [Abbreviation("FP")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Fulpot")]
        Fulpot = 5,

        [Abbreviation("GG")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("GG Network")]
        GGNet = 16,

        [Abbreviation("ENET")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Enet Poker")]
        EnetPoker = 17,

        [Abbreviation("KLAS")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Klas Poker")]
        KlasPoker = 18,

        [Abbreviation("PW")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Poker World")]
        PokerWorld = 19,

        [Abbreviation("OG")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Ourgame")]
        Ourgame = 20,

        /// <summary>
        /// The HhConverters list here holds two entries, PlanetConverter then KingsConverter.
        /// Members 26, 32, 33, 35, 38, 39 and 40 carry the same pair.
        /// </summary>
        [Abbreviation("BON")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("BetOnline")]
        BetOnline = 21,

        [Abbreviation("BBET")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("BIGBET.GE")]
        BIGBETGE = 22,

        [Abbreviation("BLFON")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("BluffOnline")]
        BluffOnline = 23,

        [Abbreviation("BDAD")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("BluffDaddy")]
        BluffDaddy = 24,

        [Abbreviation("CLMB")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Colombia Poker Live")]
        ColombiaPokerLive = 25,

        [Abbreviation("EUB")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("Europe-bet.com")]
        EuropeBetCom = 26,

        [Abbreviation("FTR")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("FTR Poker")]
        FTRPoker = 27,

        [Abbreviation("GDF")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Poker GDFPLAY")]
        PokerGDFPLAY = 28,

        [Abbreviation("HR")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Highrollers")]
        Highrollers = 29,

        [Abbreviation("ITL")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Italy Live Poker")]
        ItalyLivePoker = 30,

        [Abbreviation("PMAN")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Poker Mania")]
        PokerMania = 31,

        [Abbreviation("MIRA")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("Poker MIRA")]
        PokerMIRA = 32,

        [Abbreviation("PDOM")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("Pokerdom.com")]
        PokerDom = 33,

        [Abbreviation("PMTCH")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Pokermatch")]
        Pokermatch = 34,

        [Abbreviation("RA")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("RedArgentinaDePoker")]
        RedArgentinaDePoker = 35,

        [Abbreviation("SBPD")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("SekaBET.com")]
        SekaBETCom = 36,

        [Abbreviation("SBR")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Sekabet")]
        Sekabet = 37,

        [Abbreviation("SPP")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("SpartanPoker.com")]
        SpartanPokerCom = 38,

        [Abbreviation("SPG")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("SportsBetting")]
        SportsBetting = 39,

        [Abbreviation("TG")]
        [HhConverters(HhConverters.PlanetConverter, HhConverters.KingsConverter)]
        [Name("TigerGaming")]
        TigerGaming = 40,

        [Abbreviation("VZLA")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Venezuela Poker Live")]
        VenezuelaPokerLive = 41,

        [Abbreviation("XM")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("X Master")]
        XMaster = 42,

        [Abbreviation("PG")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("PokerGrant")]
        PokerGrant = 43,

        [Abbreviation("GPEU")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("GrandPokerEu")]
        GrandPokerEu = 44,

        [Abbreviation("RVB")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Revolutionbets")]
        Revolutionbets = 45,

        [Abbreviation("VBET")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Vbet")]
        Vbet = 46,

        [Abbreviation("W2D")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("Win2Day")]
        Win2Day = 47,

        [Abbreviation("WWIN")]
        [HhConverters(HhConverters.PlanetConverter)]
        [Name("WWin")]
        WWin = 48,

        /// <summary>
        /// The only member whose HhConverters does not include PlanetConverter. At 49 it is also
        /// the highest value, so the numbers span 0 to 49.
        /// </summary>
        [Abbreviation("PMS")]
        [HhConverters(HhConverters.PokerMasterPrivateConverter)]
        [Name("PokerMaster")]
        PokerMaster = 49
    }

    /// <summary>
    /// High is 0, so sorting RoomsPriority values in ascending order puts High before Low.
    /// </summary>
    public enum RoomsPriority
    {
        High=0,
        Low=1
    }
}
