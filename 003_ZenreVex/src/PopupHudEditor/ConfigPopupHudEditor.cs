using Common;
using ProtoBuf;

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
    }
}
