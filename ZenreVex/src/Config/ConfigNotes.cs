using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// How notes look: font sizes, and the colours of the note text, the date, the background, the
    /// separator between notes and the marker of a stat note.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigNotesViewModel))]
    public class ConfigNotes : SingleFileObject<ConfigNotes>
    {
        [ProtoMember(1, IsRequired = true)]
        public double NotesFontSize = 12;

        [ProtoMember(2)]
        public string NotesForeground = "#FFE0E0E0";

        [ProtoMember(3, IsRequired = true)]
        public double DateFontSize = 10;

        [ProtoMember(4)]
        public string DateForeground = "#FF9E9E9E";

        [ProtoMember(5)]
        public string Background = "#FF2C2C2C";

        [ProtoMember(6)]
        public string SeparatorBrush = "#26FFFFFF";

        [ProtoMember(7)]
        public string StatNoteMarkerBrush = "#FFFFC107";

        static ConfigNotes _instance;

        public static ConfigNotes I => _instance ?? (_instance = new ConfigNotes().Load());
    }
}
