/*
 * Collects the choices that scope a stat build (a popup or HUD profile, a stat page, a stats
 * table, positions, a base filter and a base expression stat) in one mutable context. The builder
 * fills it step by step, loading profiles from repositories obtained through Workflow and then
 * narrowing down to a page and a table. Call order matters: a profile, or an existing stat page,
 * must be set before a page is chosen by name, and a page must be set before a table is chosen.
 * Build and Refactor share one instance rather than copying it.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatBuilderContext
    {
        public PopupProfile PopupProfile;
        public HudProfile HudProfile;
        public StatPage StatPage;
        public StatsTable Table;
        public Positions PlayerPositions;
        public Positions VillainPositions;
        public Filter BaseFilter;
        public ExpressionStat BaseExpressionStat;

        /// <summary>
        /// Recomputed on every read from the current StatPage and Table, so StatPage must be set
        /// first.
        /// </summary>
        public StatPageItem StatPageItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get => StatPage.GetStatPageItem(Table);
        }

        /// <summary>
        /// The popup profile wins when both profiles are set; this is null when neither is set.
        /// </summary>
        public Popup Popup
        {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get =>
                PopupProfile?.Popup ??
                HudProfile?.Popup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public Filter GetBaseFilterOrThrow()
        {
            if (BaseFilter == null) 
                throw new InvalidOperationException("BaseFilter is not defined");

            return BaseFilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public ExpressionStat GetBaseExpressionStatOrThrow()
        {
            if (BaseExpressionStat == null) 
                throw new InvalidOperationException("BaseExpressionStat is not defined");

            return BaseExpressionStat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public static StatBuilderContextBuilder Create()
        {
            return new StatBuilderContextBuilder(new StatBuilderContext());
        }

        /// <summary>
        /// The builder wraps this same instance, so any change made through it changes this
        /// context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder Refactor()
        {
            return new StatBuilderContextBuilder(this);
        }
    }

    public partial class StatBuilderContextBuilder
    {
        readonly StatBuilderContext _builder;

        public StatBuilderContextBuilder(StatBuilderContext builder)
        {
            _builder = builder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder PopupProfile(string profileName)
        {
            // A lookup that finds nothing yields null, which is turned into an exception naming
            // the profile.
            _builder.PopupProfile = Workflow.GetOrThrow<Repository<PopupProfile>>().GetByName(profileName);

            if (_builder.PopupProfile == null)
                throw new InvalidOperationException($"Profile {profileName} was not loaded");

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder HudProfile(string profileName)
        {
            _builder.HudProfile = Workflow.GetOrThrow<Repository<HudProfile>>().FindOrThrow(profileName);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder HudProfile(HudProfile profile)
        {
            _builder.HudProfile = profile;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder StatPage(StatPage statPage)
        {
            _builder.StatPage = statPage;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder StatPage(string name)
        {
            // With no profile popup, this falls back to the first child popup of the current stat
            // page, so in that case a stat page must already be set and must have a child popup.
            _builder.StatPage = (_builder.Popup ?? _builder.StatPage.GetChildPopups().First())
                .GetStatPage(name);

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder StatPage(string tab, string innertab)
        {
            // Unlike the single-name overload, this has no fallback and needs a profile with a
            // popup.
            _builder.StatPage = _builder.Popup.GetStatPage(tab, innertab);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder FirstTable()
        {
            // Needs StatPage to be set.
            _builder.Table = _builder.StatPage.FirstTable;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContextBuilder Table(string tableName)
        {
            // Takes the first table that has a textual cell whose text equals tableName, ignoring
            // case and surrounding whitespace; for example, " Preflop " matches "preflop". Cells
            // with null text never match.
            _builder.Table = _builder.StatPage.GetStatsTables().FirstOrDefault(
                x => x.Cells.Any(cell =>
                {
                    if (cell.IsTextual == false)
                        return false;

                    return cell.TextContent?.Text?.Trim()?.ToLower() == tableName.Trim().ToLower();
                })
            );

            if (_builder.Table == null)
                throw new InvalidOperationException(tableName + " table not found");

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public StatBuilderContext Build()
        {
            // Returns the wrapped context itself, so later calls on this builder keep changing it.
            return _builder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public PopupStatBuilder GetBuilder()
        {
            // Hands the current context, as built so far, to a PopupStatBuilder.
            return new PopupStatBuilder(_builder);
        }
    }
}
