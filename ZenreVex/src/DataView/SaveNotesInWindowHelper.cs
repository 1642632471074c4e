using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Saves the notes typed in a window's notes containers when the window closes: the notes of
    /// each container that requires a save take the place of its group's notes among the player's
    /// notes. The window carries the helper (Instance), the player (Player) and whether saving is
    /// on (Enabled).
    /// </summary>
    public class SaveNotesInWindowHelper
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(SaveNotesInWindowHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.RegisterAttached("Instance", typeof(SaveNotesInWindowHelper), typeof(SaveNotesInWindowHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.RegisterAttached("Player", typeof(NicknameRoom), typeof(SaveNotesInWindowHelper), new PropertyMetadata(default(NicknameRoom)));

        private readonly Window window;

        private readonly List<NotesContainerManualView> notesContainers = new List<NotesContainerManualView>();

        public SaveNotesInWindowHelper(Window window)
        {
            this.window = window;
            window.Closed += OnWindowClosed;
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        public static SaveNotesInWindowHelper GetInstance(DependencyObject obj)
        {
            return (SaveNotesInWindowHelper)obj.GetValue(InstanceProperty);
        }

        public static void SetInstance(DependencyObject obj, SaveNotesInWindowHelper value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        public static NicknameRoom GetPlayer(DependencyObject obj)
        {
            return (NicknameRoom)obj.GetValue(PlayerProperty);
        }

        public static void SetPlayer(DependencyObject obj, NicknameRoom value)
        {
            obj.SetValue(PlayerProperty, value);
        }

        public void AddNotesContainer(NotesContainerManualView notesContainer)
        {
            notesContainers.Add(notesContainer);
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            window.Closed -= OnWindowClosed;
            if (!GetEnabled(window))
                return;

            List<NotesContainerManualView> changedContainers = notesContainers.Where(x => x.RequiresSave()).ToList();
            if (changedContainers.Count == 0)
                return;

            var notesProvider = Workflow.Get<PlayerNotesProvider>();
            PlayerNotes playerNotes = notesProvider.GetNotes(GetPlayer(window));
            foreach (NotesContainerManualView notesContainer in changedContainers)
            {
                List<Note> containerNotes = notesContainer.GetNotes().ToList();
                // Quick notes added while the window was open are already among the player's notes
                // and shown in the container, so they are taken out with its initial notes.
                int index = playerNotes.Notes.FindIndex(x => notesContainer.InitialNotes.Contains(x) || containerNotes.Contains(x));
                playerNotes.Notes.RemoveAll(x => notesContainer.InitialNotes.Contains(x) || containerNotes.Contains(x));
                playerNotes.Notes.InsertRange(index < 0 ? 0 : index, containerNotes);
            }

            notesProvider.SaveNotes(playerNotes);
        }
    }
}
