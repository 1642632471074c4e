using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Post-flop chart settings: layout and labels of the chart, the hand groups shown for each
    /// street (filter group ids), and the least height of a chart cell in HUDs and popups.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigPostflopDiagramViewModel))]
    public class ConfigPostflopDiagram : SingleFileObject<ConfigPostflopDiagram>
    {
        [ProtoMember(1)]
        public bool IsVertical;

        [ProtoMember(2, IsRequired = true)]
        public bool ShowPercents = true;

        [ProtoMember(3, IsRequired = true)]
        public bool ShowHandsCount = true;

        [ProtoMember(4, IsRequired = true)]
        public bool ShowWeakHandsPercent = true;

        [ProtoMember(5)]
        public bool IndicatorsHasEqualSizes;

        [ProtoMember(6)]
        public bool DivideValuesByWtsd;

        [ProtoMember(7, IsRequired = true)]
        public double HandsCountFontSize = 9;

        [ProtoMember(8, IsRequired = true)]
        public double WeakHandsPercentFontSize = 9;

        [ProtoMember(9, OverwriteList = true)]
        public List<int> FlopGroups = new List<int>();

        [ProtoMember(10, OverwriteList = true)]
        public List<int> TurnGroups = new List<int>();

        [ProtoMember(11, OverwriteList = true)]
        public List<int> RiverGroups = new List<int>();

        [ProtoMember(12)]
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch;

        [ProtoMember(13)]
        public bool ExcludeIfFacedRaiseOrBetInHudPopups;

        [ProtoMember(14, IsRequired = true)]
        public int MinHeightPerCellInHud = 15;

        [ProtoMember(15, IsRequired = true)]
        public int MinHeightPerCellInPopup = 20;

        /// <summary>
        /// The colour of the text shown in place of diagrams where restrictions apply.
        /// </summary>
        public static Brush RestrictedDiagramTextForegound => "#FFD2D2D2".ToBrush();

        static ConfigPostflopDiagram _instance;

        public static ConfigPostflopDiagram I => _instance ?? (_instance = new ConfigPostflopDiagram().Load());

        /// <summary>
        /// Takes the board groups as the diagram's groups and returns this.
        /// </summary>
        public ConfigPostflopDiagram Default()
        {
            FlopGroups = ConfigBoardGroups.I.FlopGroups.ToList();
            TurnGroups = ConfigBoardGroups.I.TurnGroups.ToList();
            RiverGroups = ConfigBoardGroups.I.RiverGroups.ToList();
            return this;
        }
    }
}
