/*
 * View model behind a per-player notes icon, holding display state for one player in one game
 * type. The constructor reads the initial notes, unchecked-hand count and colour marker, then
 * subscribes to the notes and unchecked-hands events so the bound properties stay current.
 * Property setters raise change notifications, and setting Background also recomputes the
 * contrasting marker brush. ShowLastHands opens a hand list window and then marks that player's
 * hands as checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class NotesIconManualViewModel : ObservableObject
    {
        private StatisticsViewContext context;
        private readonly PlayerNotesProvider playerNotesProvider;
        private readonly IUncheckedHandsService uncheckedHandsService;
        private readonly Import.LastHandsProvider lastHandsProvider;

        public NicknameRoom Player;
        public readonly GameTypeOption GameType;

        public NotesIconManualViewModel(NicknameRoom player, GameTypeOption gameType, StatisticsViewContext context)
        {
            playerNotesProvider = Workflow.Get<PlayerNotesProvider>();
            uncheckedHandsService = Workflow.Get<IUncheckedHandsService>();
            // The cast requires the registered ILastHandsProvider to be a LastHandsProvider,
            // otherwise an InvalidCastException is thrown here.
            lastHandsProvider = (Import.LastHandsProvider)Workflow.Get<Import.ILastHandsProvider>();
            Player = player;
            GameType = gameType;
            Context = context;
            Config = ConfigNotesIcon.I;

            // Notes count only when something other than stat notes is present.
            HasNotes = !playerNotesProvider.GetNotes(player).IsEmptyExceptStatNotes();
            UpdateUncheckedHandsCount(uncheckedHandsService.GetUncheckedHandsCount(player));
            // With no marker set, Background stays null and its setter falls back to the DimGray
            // brush.
            Background = Workflow.Get<IColorMarkersProvider>().GetMarkerSetByUser(player)?.Color;
            // Both events are shared across players, so each handler checks the player before
            // updating.
            playerNotesProvider.NotesChanged += UpdateHasNotes;
            uncheckedHandsService.UncheckedHandsCountChanged += UpdateChecksCountManually;
        }

        public StatisticsViewContext Context
        {
            get { return context; }
            set { context = value; }
        }

        private ConfigNotesIcon config;
        public ConfigNotesIcon Config
        {
            get { return config; }
            set { config = value; }
        }

        private bool hasNotes;
        public bool HasNotes
        {
            get { return hasNotes; }
            set { hasNotes = value; RaisePropertyChanged(nameof(HasNotes)); }
        }

        private bool hasHandsToCheck;
        public bool HasHandsToCheck
        {
            get { return hasHandsToCheck; }
            set { hasHandsToCheck = value; RaisePropertyChanged(nameof(HasHandsToCheck)); }
        }

        private int handsToCheckCount;
        public int HandsToCheckCount
        {
            get { return handsToCheckCount; }
            set { handsToCheckCount = value; RaisePropertyChanged(nameof(HandsToCheckCount)); }
        }

        private string background;
        public string Background
        {
            get { return background; }
            // The brush is recomputed on every set, so assigning Background is the only way the
            // two stay in sync.
            set { background = value; NotesMarkerColor = value != null ? value.ToContrastBrush() : System.Windows.Media.Brushes.DimGray; RaisePropertyChanged(nameof(Background)); }
        }

        private System.Windows.Media.Brush notesMarkerColor;
        public System.Windows.Media.Brush NotesMarkerColor
        {
            get { return notesMarkerColor; }
            set { notesMarkerColor = value; RaisePropertyChanged(nameof(NotesMarkerColor)); }
        }

        private void UpdateUncheckedHandsCount(int count)
        {
            HandsToCheckCount = count;
            // For example, a count of 3 gives HandsToCheckCount 3 and HasHandsToCheck true, while
            // 0 hides the indicator.
            HasHandsToCheck = count > 0;
        }

        public void ShowLastHands()
        {
            // Passing int.MaxValue means no cap on how many hands are returned.
            IEnumerable<ParseAndProcess.Hand> lastHands = lastHandsProvider.GetLastHandsKnownCards(Player, int.MaxValue);

            // A null or empty result returns early, so no window opens and the unchecked count is
            // left untouched.
            if (lastHands?.Any() != true)
            {
                return;
            }

            new HandListWindow(lastHands.Select(x => HandViewProps.Create(x).Player(Player.Nickname).Build()).ToList()).SetOpenInCenterMouse().Show();
            // Hands are marked checked only after the window has been shown with at least one
            // hand.
            uncheckedHandsService.SetAllHandsChecked(Player);
        }

        private void UpdateBackground(PlayerColorMarker colorMarker)
        {
            if (colorMarker.Player.Equals(Player))
            {
                Background = colorMarker.ColorMarker.Color;
            }
        }

        private void UpdateChecksCountManually(UncheckedHandsCountChangedEventArgs args)
        {
            if (args.Player.Equals(Player))
            {
                UpdateUncheckedHandsCount(args.UncheckedHandsCount);
            }
        }

        private void UpdateHasNotes(PlayerNotes notes)
        {
            // Events for other players reassign the current value, leaving HasNotes unchanged but
            // still raising a change notification.
            HasNotes = notes.Player.Equals(Player) ? !notes.IsEmptyExceptStatNotes() : HasNotes;
        }

        public IEnumerable<NoteGroup> GetNoteGroups()
        {
            // Distinctness applies within each popup only, so a group shared by several popups can
            // appear more than once.
            return Context.GetPopupsFromProfiles().SelectMany(x => x.GetAllNotesContainersDistinct()).Select(x => x.NoteGroup);
        }
    }
}
