using System.Collections.Generic;
using Common;
using ProtoBuf;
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

        [ProtoMember(5, OverwriteList = true)]
        public List<ColorRange> RaiseColorRanges = new List<ColorRange>();

        [ProtoMember(6, OverwriteList = true)]
        public List<ColorRange> CallColorRanges = new List<ColorRange>();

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

        static ConfigPreflopDiagram _instance;

        public static ConfigPreflopDiagram I => _instance ?? (_instance = new ConfigPreflopDiagram().Load());
    }
}
