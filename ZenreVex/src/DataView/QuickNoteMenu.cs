using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Menu of a hand row: one item under RootHeader for each note group; choosing one adds a
    /// quick note holding the hand to the player's notes of that group.
    /// </summary>
    public class QuickNoteMenu : Menu
    {
        private readonly MenuItem rootItem = new MenuItem();

        public QuickNoteMenu(IEnumerable<NoteGroup> noteGroups, NicknameRoom player, Hand hand)
        {
            foreach (NoteGroup noteGroup in noteGroups)
            {
                rootItem.Items.Add(new MenuItem
                {
                    Header = noteGroup.Title,
                    Command = new RelayCommand(() => AddQuickNote(noteGroup, player, hand)),
                });
            }

            Items.Add(rootItem);
        }

        public object RootHeader
        {
            get { return rootItem.Header; }
            set { rootItem.Header = value; }
        }

        private static void AddQuickNote(NoteGroup noteGroup, NicknameRoom player, Hand hand)
        {
            // The note is stored as a note typed with the hand dropped in it.
            var document = new FlowDocument(new Paragraph(new InlineUIContainer(new HandView(hand, player.Nickname))));
            Workflow.Get<PlayerNotesProvider>().AddQuickNote(player, new Note
            {
                NoteGroupId = noteGroup.Id,
                NoteGroupName = noteGroup.Title,
                NoteBoxData = new NoteDocumentConverter(player.Nickname).Convert(document),
            });
        }
    }
}
