/*
 * Builds a small non-interactive square marker whose visibility follows note saves: when notes are
 * saved for this marker's player and filter id, it shows if any saved note has that filter id and
 * collapses otherwise.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView {
  public class StatNoteMarkerViewLogical : FrameworkElementLogical
  {
    public NicknameRoom Player { get; set; }
    public int FilterId;

    public override FrameworkElement GetRootView() {
      Rectangle rect = new Rectangle {
        Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
        Width = 5,
        Height = 5,
        IsHitTestVisible = false
      };

      SetProperties(rect);

      // The handler captures this rectangle, so each call to GetRootView adds another subscription
      // and returns a new marker.
      Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(x => {
        if (x.FilterId == FilterId && Equals(x.Player, Player))
          rect.Visibility = x.PlayerNotes.Notes.Any(y => y.FilterId == FilterId) ? Visibility.Visible : Visibility.Collapsed;
      });

      return rect;
    }
  }
}
