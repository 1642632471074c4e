namespace HudBase
{
    /// <summary>
    /// Registered by ZenreVexModule before the HUD module starts; nothing in the program reads
    /// anything from it, so it has no members.
    /// </summary>
    public class HudBaseController
    {
    }
}
