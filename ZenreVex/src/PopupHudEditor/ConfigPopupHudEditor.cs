using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Settings of the HUD and popup editor.
    /// </summary>
    [ProtoContract]
    public class ConfigPopupHudEditor : SingleFileObject<ConfigPopupHudEditor>
    {
        private static ConfigPopupHudEditor instance;
        public static ConfigPopupHudEditor I => instance ?? (instance = new ConfigPopupHudEditor().Load());

        /// <summary>
        /// The hand history last pasted to preview a hand in the replayer, offered again the next
        /// time.
        /// </summary>
        [ProtoMember(1)]
        public string PreviewedHandHistory;

        /// <summary>
        /// The sizes of the last tables added through the add-table dialog, the latest first.
        /// </summary>
        [ProtoMember(2)]
        public List<TableSize> LastAddedTableSizes = new List<TableSize>();

        /// <summary>
        /// The postflop diagram settings and size a new diagram is added with.
        /// </summary>
        [ProtoMember(3)]
        public PostflopDiagramDragInfo LastPostflopDiagramInfo = new PostflopDiagramDragInfo();

        /// <summary>
        /// The widths the editor's properties panel and filters tree were last dragged to; NaN
        /// sizes them to their content.
        /// </summary>
        [ProtoMember(4)]
        public double PropertiesPanelWidth = double.NaN;

        [ProtoMember(5)]
        public double FiltersTreeWidth = double.NaN;
    }
}
