namespace ZenreVex.Common
{
    using System;
    using ZenreVex.Hud;

    /// <summary>
    /// Companion programs that can send a room's live table data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SideSoftwareAttribute : Attribute
    {
        public SideSoftwareAttribute(params SideSoftware[] sideSoftware)
        {
            SideSoftware = sideSoftware;
        }

        public SideSoftware[] SideSoftware { get; }
    }
}
