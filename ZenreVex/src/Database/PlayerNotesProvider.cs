using System;
using System.Collections.Generic;
using System.IO;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The players' notes, read from each player's notes file when first asked for and kept in
    /// memory; saved notes are written back to the file.
    /// </summary>
    public class PlayerNotesProvider
    {
        private readonly Dictionary<NicknameRoom, PlayerNotes> notes = new Dictionary<NicknameRoom, PlayerNotes>();
        private readonly PlayerNotesSaveLoad saveLoad = new PlayerNotesSaveLoad();

        /// <summary>
        /// Raised after a player's notes were saved.
        /// </summary>
        public event Action<PlayerNotes> NotesChanged = x => { };

        /// <summary>
        /// Per player: a quick note added to one of the player's note groups.
        /// </summary>
        public readonly PlayerDataEventAggregator<QuickNoteAddedEventArgs> QuickNoteAdded = new PlayerDataEventAggregator<QuickNoteAddedEventArgs>();

        /// <summary>
        /// The player's notes; empty notes of the player when he has no notes file.
        /// </summary>
        public PlayerNotes GetNotes(NicknameRoom player)
        {
            lock (notes)
            {
                var playerNotes = notes.GetValue(player);
                if (playerNotes == null)
                {
                    var path = PlayerNotesSaveLoad.GetPath(player);
                    playerNotes = File.Exists(path) ? new SaveLoadObjectJson().LoadObject<PlayerNotes>(path) : new PlayerNotes { Player = player };
                    notes.Add(player, playerNotes);
                }

                return playerNotes;
            }
        }

        public void SaveNotes(PlayerNotes playerNotes)
        {
            lock (notes)
            {
                saveLoad.SaveNotes(playerNotes);
                notes[playerNotes.Player] = playerNotes;
            }

            NotesChanged(playerNotes);
        }

        /// <summary>
        /// Puts the note first among the player's notes, saves them and tells the player's notes
        /// containers of the note's group.
        /// </summary>
        public void AddQuickNote(NicknameRoom player, Note note)
        {
            var playerNotes = GetNotes(player);
            lock (notes)
                playerNotes.Notes.Insert(0, note);
            SaveNotes(playerNotes);
            QuickNoteAdded.OnDataChanged(player, 0, null, new QuickNoteAddedEventArgs { Player = player, NoteGroupId = note.NoteGroupId, Note = note });
        }
    }
}
