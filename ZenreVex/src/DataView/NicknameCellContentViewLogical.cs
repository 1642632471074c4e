using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's nickname, cut to the cell's maximum length.
    /// </summary>
    public class NicknameCellContentViewLogical : SystemStatViewLogical
    {
        private readonly NicknameCellContent content;

        public NicknameCellContentViewLogical(NicknameCellContent content, StatisticsViewData data, StatisticsViewContext context)
        {
            this.content = content;
            Update(content, data, context);
        }

        /// <summary>
        /// A nickname has no value, so only colour ranges depending on another stat colour it.
        /// </summary>
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            return null;
        }

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            string nickname = data.Nickname ?? data.PlayerInHand?.Nickname ?? string.Empty;
            return content.MaxLength > 0 && nickname.Length > content.MaxLength ? nickname.Substring(0, content.MaxLength) : nickname;
        }

        public override string StatName => "Nickname";
    }
}
