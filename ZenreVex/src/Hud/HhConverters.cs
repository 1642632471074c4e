namespace ZenreVex.Hud
{
    /// <summary>
    /// Hand history converters through which rooms without their own support reach the tool.
    /// </summary>
    public enum HhConverters
    {
        PlanetConverter,
        KingsConverter,
        PokerMasterPrivateConverter
    }
}
