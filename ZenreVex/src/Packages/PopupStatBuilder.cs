using ZenreVex.Model;

namespace ZenreVex.Packages
{
    /// <summary>
    /// A StatBuilder for a stat that goes into the popup, page and table its context names.
    /// </summary>
    public class PopupStatBuilder : StatBuilder
    {
        public readonly StatBuilderContext Context;

        public PopupStatBuilder(StatBuilderContext context)
        {
            Context = context;
        }
    }
}
