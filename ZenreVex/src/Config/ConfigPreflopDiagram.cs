using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker.Entities;

namespace ZenreVex.Config
{
    /// <summary>
    /// Preflop diagram settings: where the alternative range is shown, the colours raise and call
    /// cells get by their share of hands, the hand groups hands are totalled by, and whether
    /// hands that faced a raise or bet are left out.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigPreflopDiagramViewModel))]
    public class ConfigPreflopDiagram : SingleFileObject<ConfigPreflopDiagram>
    {
        [ProtoMember(1)]
        public bool DisplayAlternativeRangeInHUD;

        [ProtoMember(2)]
        public bool DisplayAlternativeRangeInPopups;

        [ProtoMember(3)]
        public bool DisplayAlternativeRangeInStatInfo;

        [ProtoMember(4)]
        public bool SeparateAlternativeRangeInStatInfo;

        /// <summary>
        /// By default every raise cell is red and every call cell green, whatever its share.
        /// </summary>
        [ProtoMember(5, OverwriteList = true)]
        public List<ColorRange> RaiseColorRanges = new List<ColorRange> { new ColorRange { Color = "#FFE53935", Range = new Range(0, double.PositiveInfinity) } };

        [ProtoMember(6, OverwriteList = true)]
        public List<ColorRange> CallColorRanges = new List<ColorRange> { new ColorRange { Color = "#FF8BC34A", Range = new Range(0, double.PositiveInfinity) } };

        [ProtoMember(7, OverwriteList = true)]
        public List<PreflopRangeGroup> ActionProfitRanges = new List<PreflopRangeGroup>();

        [ProtoMember(8)]
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch;

        [ProtoMember(9)]
        public bool ExcludeIfFacedRaiseOrBetInHudPopups;

        /// <summary>
        /// The colours of the suited and offsuit cells of a diagram's background; pairs take the
        /// suited colour.
        /// </summary>
        [ProtoMember(10)]
        public string SuitBackground = "#FFE6E6E6";

        [ProtoMember(11)]
        public string OffsuitBackground = "#FFD2D2D2";

        /// <summary>
        /// The size id a new diagram is added with: the size last chosen for one in the editor.
        /// </summary>
        [ProtoMember(12)]
        public int LastCreatedDiagramSizeId = 6;

        /// <summary>
        /// The groups the restricted preflop view totals hands by, in the order it lists them. A
        /// hand falls into the first group holding it; the last groups hold every suited and every
        /// offsuit hand, so each hand has one.
        /// </summary>
        public static readonly List<PreflopRangeGroup> PreflopRangeGroups = new List<PreflopRangeGroup>
        {
            Group("Pairs", (high, low, suited) => high == low),
            Group("Suited aces", (high, low, suited) => high == 0 && suited),
            Group("Offsuit aces", (high, low, suited) => high == 0),
            Group("Suited broadways", (high, low, suited) => low <= 4 && suited),
            Group("Offsuit broadways", (high, low, suited) => low <= 4),
            Group("Suited connectors", (high, low, suited) => low - high == 1 && suited),
            Group("Suited gappers", (high, low, suited) => low - high == 2 && suited),
            Group("Other suited", (high, low, suited) => suited),
            Group("Offsuit connectors", (high, low, suited) => low - high == 1),
            Group("Other offsuit", (high, low, suited) => true),
        };

        /// <summary>
        /// A group of the cells whose ranks (0 for the ace to 12 for the deuce, as the diagram's
        /// rows and columns count them) and suitedness it holds.
        /// </summary>
        private static PreflopRangeGroup Group(string name, Func<int, int, bool, bool> holds)
        {
            var range = new PreflopRangeHoldem();
            for (int cell = 0; cell < PreflopRangeHoldem.CellsCount; cell++)
            {
                int row = cell / 13;
                int column = cell % 13;
                if (holds(Math.Min(row, column), Math.Max(row, column), row < column))
                    range.AddHandNumber(cell);
            }
            return new PreflopRangeGroup(name, range);
        }

        static ConfigPreflopDiagram _instance;

        public static ConfigPreflopDiagram I => _instance ?? (_instance = new ConfigPreflopDiagram().Load());
    }
}
