/*
 * Renders one poker hand as a horizontal WPF grid row. The row shows the focus player's hole
 * cards, an optional filter-group label and the preflop actions, then board cards, pot and actions
 * for each street the hand reached. Blinds, date and a marked-hand badge sit on the right. The
 * constructor copies the props, builds the context menu and plot button and reads the marked
 * state, then calls UpdateView, which creates the panels that later calls (quick-note menu,
 * marking) write into. Layout, fonts, colors and amount units all come from the Config property,
 * while the brushes and the marked-hands provider are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Common;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
    public class HandView : Grid
    {
        private readonly HandViewProps props;

        /// <summary>
        /// Shared by all instances, so the brushes for position-colored action text are cached once
        /// rather than per action.
        /// </summary>
        public static BrushCache PositionsBrushCache;
        
        public static Brush SeparatorBrush;

        public Hand Hand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PlayrInFocus { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string FilterGroupAbbr { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Falls back to the shared ConfigHandView.I when the props carried no config, so every
        /// Config read below works even if props.Config is null.
        /// </summary>
        private ConfigHandView Config { [MethodImpl(MethodImplOptions.NoInlining)] get { return config ?? ConfigHandView.I; } }

        private readonly ConfigHandView config;
        /// <summary>
        /// Local copy of the marked state; OnIsMarkedChanged compares against it so the badge is
        /// added or removed only on a real change.
        /// </summary>
        private bool isMarked;

        /// <summary>
        /// Resolved once in the static constructor; it gives the initial marked state and backs the
        /// mark and unmark menu commands.
        /// </summary>
        private static readonly IMarkedHandsProvider markedHandsProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static HandView()
        {
            PositionsBrushCache = new BrushCache();
            SeparatorBrush = "#26ffffff".ToBrush();
            markedHandsProvider = Workflow.Get<IMarkedHandsProvider>();
        }

        /// <summary>
        /// Shows the hand as the props say: cards and actions of the player in focus, the group,
        /// the quick-note menu of the note groups and the look of props.Config.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandView(HandViewProps props)
        {
            this.props = props;
            config = props.Config;
            Hand = props.Hand;
            PlayrInFocus = props.PlayerInFocus;
            FilterGroupAbbr = props.Group?.Abbreviation;
            // rootPanel must exist before CreateOpenHandPlotButton adds the button to it, and
            // UpdateView later places rootPanel into mainGrid.
            this.AddColumns(3, GridLength.Auto);

            rootPanel = new StackPanel { Orientation = Orientation.Horizontal };
            CreateOpenHandPlotButton();
            StartDragEvent.SetEnabled(this, true);
            StartDragEvent.AddPreviewDragInitiatedHandler(this, OnPreviewDragInitiated);
            BuildMenu(Hand);
            // Read before UpdateView so that the first build already adds the marked badge.
            isMarked = markedHandsProvider.IsHandMarked(Hand);
            UpdateView();
            // Runs after UpdateView because the menu goes into contentControlForMenu, which
            // UpdateView creates; without a focus player no quick notes are offered.
            if (PlayrInFocus != null)
                ShowQuickNoteMenu(props.NoteGroups, new NicknameRoom { Nickname = PlayrInFocus, Room = Hand.Room });
        }

        /// <summary>
        /// The hand seen from the player heroname, as a note shows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandView(Hand hand, string heroname) : this(HandViewProps.Create(hand).Player(heroname).Build())
        {
        }

        /// <summary>
        /// Holds only the hand-plot button; street cards and actions go into the dataPanel that
        /// UpdateView passes to CreateStreet as its rootPanel parameter.
        /// </summary>
        private readonly StackPanel rootPanel;
        private ContentControl contentControlForMenu;
        public FrameworkElement _markedHandLabel;
        
        /// <summary>
        /// Created on first access and reused, so adding and removing the badge always deal with
        /// the same element.
        /// </summary>
        public FrameworkElement MarkedHandLabel { [MethodImpl(MethodImplOptions.NoInlining)] get { return _markedHandLabel ?? (_markedHandLabel = new MarkedHandLabelView()); } }

        /// <summary>
        /// Right-hand grid built by UpdateView; AddLabelMarked and OnIsMarkedChanged write into it,
        /// so they need UpdateView to have run first.
        /// </summary>
        private Grid mainGrid;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPreviewDragInitiated(object sender, RoutedEventArgs e)
        {
            try
            {
                // WPF DoDragDrop blocks until the drop completes or is cancelled, with the Hand as
                // the drag payload; Handled is set only when that call returns normally.
                DragDrop.DoDragDrop(this, new DragInfo().AddData(Hand), DragDropEffects.All);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // A failed drag is logged as a warning instead of escaping the event handler.
                LogSessions.Main.LogExceptionUnique("in HandView.OnPreviewDragInitiated", ex, null, Gurock.SmartInspect.Level.Warning);
            }
        }

        /// <summary>
        /// Builds the whole visual content by adding children, never replacing them. Left to right,
        /// the data panel gets the quick-note slot, optional group, optional blinds, hero cards,
        /// preflop actions and each reached street; the right grid gets the button panel, blinds
        /// and/or date, and the badge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateView()
        {
            Background = Config.BackgroundColor.ToBrush();
            List<Card> cards = GetHeroCards();
            StackPanel dataPanel = this.AddChild(new StackPanel { Orientation = Orientation.Horizontal }, 1, 0, 0, 1, 1).WithMargin(0, 8, 8, 8);
            // The quick-note slot is added first and stays collapsed until ShowQuickNoteMenu fills
            // it.
            dataPanel.AddChild(contentControlForMenu = new ContentControl { Visibility = Visibility.Collapsed }.WithMargin(4, 0, 0, 0));
            // The left-of-cards label wraps one word per line and is shown even when no hero cards
            // are known.
            if (Config.IsGroupToTheLeftOfCards && FilterGroupAbbr != null)
                dataPanel.Children.Add(CreateGroupTextBlock(true).WithMargin(4, 0, 0, 0).AlignLeftCenter());
            if (Config.ShowBlindsLevelBeforeCards)
                dataPanel.Children.Add(CreateBlindsView().WithMargin(8, 0, 0, 0).AlignLeftCenter());

            // cards is null when there is no focus player or that player is not in the hand; then
            // neither the cards nor an above or under group label appear.
            if (cards != null)
            {
                if (FilterGroupAbbr != null && (Config.IsGroupAboveBoardCards || Config.IsGroupUnderBoardCards))
                {
                    if (Config.IsGroupAboveBoardCards)
                        dataPanel.Children.Add(new StackPanel().WithChildren(CreateGroupTextBlock().AlignLeftCenter(), CreateCardsView(cards).WithMargin(0, 8, 0, 0)).WithMargin(8, 0, 0, 0).AlignLeftCenter());
                    else if (Config.IsGroupUnderBoardCards)
                        dataPanel.Children.Add(new StackPanel().WithChildren(CreateCardsView(cards).AlignToLeft(), CreateGroupTextBlock().WithMargin(0, 8, 0, 0).AlignToLeft()).AlignLeftCenter());
                }
                else
                {
                    dataPanel.Children.Add(CreateCardsView(cards).WithMargin(8, 0, 0, 0));
                }
            }

            // When SomebodyDidVip is false, a dimmed text replaces the preflop action list.
            if (props.Hand.SomebodyDidVip)
                CreateActionsOnStreet(Streets.Preflop, dataPanel);
            else
                dataPanel.AddTextBlock("Everyone folded preflop").AlignLeftCenter().WithForeground(Config.InfoColor).WithMargin(16, 0, 0, 0).WithOpacity(0.8);

            // These comparisons rely on Streets being ordered Preflop, Flop, Turn, River, so a
            // hand ending on the turn gets flop and turn columns only.
            if (Hand.LastStreet >= Streets.Flop)
                CreateStreet(Streets.Flop, dataPanel);
            if (Hand.LastStreet >= Streets.Turn)
                CreateStreet(Streets.Turn, dataPanel);
            if (Hand.LastStreet >= Streets.River)
                CreateStreet(Streets.River, dataPanel);

            mainGrid = this.AddChild(new Grid().AddColumns(2, GridLength.Auto, 0), 2, 0, 0, 1, 1).WithMargin(2, 0, 8, 0);
            mainGrid.Children.Add(rootPanel.WithMargin(0, 0, 0, 0));
            // With blinds already shown before the cards, the right side holds only the date;
            // otherwise blinds sit at the top and the date, when props.Options.DisplayDatePlayed
            // is set, at the bottom of one stack.
            if (Config.ShowBlindsLevelBeforeCards)
                mainGrid.AddChild(CreateDateTextBlock().AlignRightCenter(), 1, 0, 0, 1, 1);
            else
                mainGrid.AddChild(new StackPanel().AlignRightCenter().WithChildren(CreateBlindsView().AlignLeftTop(), props.Options.DisplayDatePlayed ? CreateDateTextBlock().AlignLeftBottom() : null), 1, 0, 0, 1, 1);

            if (isMarked) AddLabelMarked();
        }
        
        /// <summary>
        /// Adds one street's board cards with the pot as it stood at the street's start, placed
        /// above, below or beside the cards as Config says, then that street's actions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateStreet(Streets street, StackPanel rootPanel)
        {
            if (Config.IsPotAboveBoardCards)
                rootPanel.Children.Add(new StackPanel { Children = { CreatePotTextBlock(street).AlignToCenter(), CreateCardsView(Hand.GetCardsOnStreet(street)).WithMargin(15, 0, 0, 0).AlignLeftCenter() } });
            else if (Config.IsPotUnderBoardCards)
                rootPanel.Children.Add(new StackPanel { Children = { CreateCardsView(Hand.GetCardsOnStreet(street)), CreatePotTextBlock(street).AlignToCenter() } }.WithMargin(15, 0, 0, 0).AlignLeftCenter());
            else
            {
                rootPanel.Children.Add(CreateCardsView(Hand.GetCardsOnStreet(street)).WithMargin(15, 0, 0, 0).AlignLeftCenter());
                rootPanel.Children.Add(CreatePotTextBlock(street).WithMargin(4, 0, 0, 0).AlignLeftCenter());
            }
            CreateActionsOnStreet(street, rootPanel);
        }

        /// <summary>
        /// Returns null when PlayrInFocus is null or no player of that nickname is in the hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Card> GetHeroCards()
        {
            if (PlayrInFocus != null)
            {
                PlayerInHand player = Hand.FindPlayer(PlayrInFocus);
                if (player != null)
                    return player.ListCards;
            }
            return null;
        }

        /// <summary>
        /// The text is the action's short abbreviation followed directly by the amount. The amount
        /// is left out when ToNotShowAmount is set or AmountEff is at most zero, because
        /// concatenating null adds nothing. Actions of the focus player are underlined, use the
        /// hero font size and are bold if configured.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock CreateActionTextBlock(ActionInHand action, bool showEffStacksize)
        {
            var actionHandTextBlock = new TextBlock { ToolTip = action.Nickname };
            actionHandTextBlock.Inlines.Add(
                new Run(action.Type.ToShortAbr() + (Config.ToNotShowAmount || action.AmountEff <= 0 ? null : GetActionAmount(action).ToString(CultureInfo.InvariantCulture)))
                    .WithFontOptions(new FontOptions
                        {
                            FontSize = action.Nickname == PlayrInFocus ? Config.HerosActionFontSize : Config.ActionFontSize,
                            Foreground = GetActionForeground(action),
                            IsBold = Config.IsHerosActionBold && action.Nickname == PlayrInFocus,
                            IsUnderlined = action.Nickname == PlayrInFocus,
                        },
                        PositionsBrushCache));
            // The effective stack is appended as a separate parenthesized run, centered on the
            // baseline and drawn in the pot color.
            if (showEffStacksize)
            {
                actionHandTextBlock.Inlines.Add(
                    new Run("(" + GetEffStacksize(action).ToString(CultureInfo.InstalledUICulture) + ")")
                    {
                        BaselineAlignment = BaselineAlignment.Center,
                    }.WithFontOptions(
                        new FontOptions
                        {
                            FontSize = Config.StacksizeFontSize,
                            Foreground = Config.PotColor,
                        }));
            }
            return actionHandTextBlock;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnIsMarkedChanged(bool isMarked)
        {
            // Without this guard, a repeated true would try to add the same label element to
            // mainGrid a second time.
            if (isMarked == this.isMarked)
                return;
            this.isMarked = isMarked;
            if (isMarked)
            {
                AddLabelMarked();
                return;
            }
            // Nothing to remove if the label was never created.
            if (_markedHandLabel != null)
                mainGrid.Children.Remove(_markedHandLabel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLabelMarked() { mainGrid.AddChild(MarkedHandLabel.AlignRightTop(), 0, 0, 2, 2, 1); }

        /// <summary>
        /// Values below 5 keep two decimals and larger ones become whole, in big blinds when
        /// AmountInBB is set. Math.Round uses banker's rounding, so 3.456 gives 3.46, 12.6 gives 13
        /// and 12.5 gives 12.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetActionAmount(ActionInHand action)
        {
            if (Config.AmountInBB)
                return action.AmountEffInBB < 5 ? Math.Round(action.AmountEffInBB, 2) : Math.Round(action.AmountEffInBB);
            return action.AmountEff < 5 ? Math.Round(action.AmountEff, 2) : Math.Round(action.AmountEff);
        }

        /// <summary>
        /// Uses the same threshold of 5 as GetActionAmount, but rounds with the Rounded extension
        /// to 2 or 0 digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetEffStacksize(ActionInHand action)
        {
            if (Config.AmountInBB)
                return action.EffStacksizeInBB < 5 ? action.EffStacksizeInBB.Rounded(2) : action.EffStacksizeInBB.Rounded(0);
            return action.EffStacksize < 5 ? action.EffStacksize.Rounded(2) : action.EffStacksize.Rounded(0);
        }

        /// <summary>
        /// The color is chosen from the acting player's seat position through Config.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetActionForeground(ActionInHand action) => Config.GetActionForeground(Hand.FindPlayer(action.Nickname).Position);

        /// <summary>
        /// One CardView per card, each offset by Config.CardLeftMargin, in a horizontal row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrameworkElement CreateCardsView(List<Card> cards) => new StackPanel { Orientation = Orientation.Horizontal }.WithChildren(cards.Select(c => new CardView(c).WithMargin(Config.CardLeftMargin, 0, 0, 0)).ToArray());

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock CreatePotTextBlock(Streets street)
        {
            // The street's initial pot is rounded to a whole number, so 7.5 becomes 8 and 6.5
            // becomes 6 under banker's rounding. An almost-zero pot leaves the text empty;
            // otherwise the value is wrapped in parentheses when IsPotInScopes is set.
            double pot = Config.AmountInBB ? Math.Round(Hand.GetStreetData(street).InitialPotInBB) : Math.Round(Hand.GetStreetData(street).InitialPot);
            return new TextBlock
            {
                Text = pot.IsAlmostZero() ? null : Config.IsPotInScopes ? "(" + pot + ")" : pot.ToString(CultureInfo.InvariantCulture),
            }
            .WithFontOptions(new FontOptions
            {
                FontSize = Config.PotFontSize,
                Foreground = Config.PotColor,
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock CreateGroupTextBlock(bool isWrapping = false)
        {
            // When wrapping, the space-separated words are aggregated with newline separators so
            // the abbreviation stacks vertically.
            return new TextBlock
            {
                Text = isWrapping ? FilterGroupAbbr.Split(' ').AggregateToStr("\n") : FilterGroupAbbr,
                TextWrapping = isWrapping ? TextWrapping.Wrap : TextWrapping.NoWrap,
            }
            .WithFontOptions(new FontOptions
            {
                FontSize = Config.GroupFontSize,
                Foreground = Config.GroupColor,
            });
        }

        /// <summary>
        /// Lays out one street's actions in one of three ways and returns the panel, which is
        /// already added to parentPanel. On preflop, actions whose Type is 0 are dropped. In every
        /// layout only the first focus-player action on the street shows the effective stack,
        /// because showEffStacksizeHere latches once ShowEffStacksize returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrameworkElement CreateActionsOnStreet(Streets street, StackPanel parentPanel)
        {
            StreetData streetData = Hand.GetStreetData(street);

            var actionsOnStreet = street == Streets.Preflop ? streetData.Actions.Where(x => x.Type != 0).ToList() : streetData.Actions;

            var showEffStacksizeHere = false;

            // All actions go in one horizontal row, the first indented by 15 units and the rest by
            // 4.
            if (Config.IsAllActionInOneRow)
            {
                var actionsPanel = new StackPanel { Orientation = Orientation.Horizontal }.AlignLeftCenter();
                parentPanel.Children.Add(actionsPanel);
                for (var i = 0; i < actionsOnStreet.Count; i++)
                {
                    var action = actionsOnStreet[i];
                    var showEffStacksize = false;
                    if (Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !showEffStacksizeHere)
                        showEffStacksize = showEffStacksizeHere = ShowEffStacksize(action, i, actionsOnStreet, street);
                    var actionTextBlock = CreateActionTextBlock(action, showEffStacksize);
                    actionsPanel.Children.Add(actionTextBlock.WithMargin(i == 0 ? 15 : 4, 0, 0, 0));
                }
                return actionsPanel;
            }

            // One action per line, in a vertical column.
            if (Config.IsEveryActionInOneRow)
            {
                var actionsColumn = new StackPanel().AlignLeftCenter().WithMargin(15, 0, 0, 0);
                parentPanel.Children.Add(actionsColumn);
                for (var i = 0; i < actionsOnStreet.Count; i++)
                {
                    var action = actionsOnStreet[i];
                    var showEffStacksize = false;
                    if (Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !showEffStacksizeHere)
                        showEffStacksize = showEffStacksizeHere = ShowEffStacksize(action, i, actionsOnStreet, street);
                    actionsColumn.Children.Add(CreateActionTextBlock(action, showEffStacksize));
                }
                return actionsColumn;
            }

            // In the default layout, a new row starts whenever a nickname repeats in the current
            // row, so each pass around the table gets its own line. For example, A bets, B raises,
            // A calls gives row one "A B" and row two "A".
            var actionsCurrentRow = new List<string>();
            var actionRoot = new StackPanel().AlignLeftCenter().WithMargin(15, 0, 0, 0);
            parentPanel.Children.Add(actionRoot);
            var panelForAction = new StackPanel { Orientation = Orientation.Horizontal };
            actionRoot.Children.Add(panelForAction);
            for (var i = 0; i < actionsOnStreet.Count; i++)
            {
                var action = actionsOnStreet[i];

                if (actionsCurrentRow.Contains(action.Nickname))
                {
                    actionsCurrentRow.Clear();
                    panelForAction = new StackPanel { Orientation = Orientation.Horizontal };
                    actionRoot.Children.Add(panelForAction);
                }
                actionsCurrentRow.Add(action.Nickname);

                var showEffStacksize = false;
                if (Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !showEffStacksizeHere)
                    showEffStacksize = showEffStacksizeHere = ShowEffStacksize(actionsOnStreet[i], i, actionsOnStreet, street);
                var actionTextBlock = CreateActionTextBlock(action, showEffStacksize);
                // The first action of each row gets no left margin, so rows line up under each
                // other.
                panelForAction.Children.Add(actionTextBlock.WithMargin(panelForAction.Children.Count == 0 ? 0 : 4, 0, 0, 0).AlignLeftCenter());
            }
            return actionRoot;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock CreateDateTextBlock() => new TextBlock { Text = Hand.DatePlayed.GetDaysString() }.WithFontOptions(new FontOptions
        {
            FontSize = Config.InfoFontSize,
            Foreground = Config.InfoColor,
        });

        /// <summary>
        /// Builds the blinds label for a tournament or cash hand, with the ante appended when
        /// ShowAnte is on and the ante is positive; antes below 10 keep two decimals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrameworkElement CreateBlindsView()
        {
            string blindsView = null;
            if (Hand.IsTourney)
            {
                // A big blind above 1 is truncated to int and passed to BigNumberHelper; smaller
                // values print as they are.
                string bigBlind = Hand.BBAmount > 1 ? BigNumberHelper.GetFormatted((int)Hand.BBAmount) : Hand.BBAmount.ToString(CultureInfo.InvariantCulture);
                blindsView = bigBlind + (Config.ShowAnte && Hand.Ante > 0 ? " " + (Hand.Ante < 10 ? Math.Round(Hand.Ante, 2) : Math.Round(Hand.Ante)) : null);
            }
            else
            {
                // The order of checks matters: limit wins over Omaha, and Omaha over pot-limit, so
                // a pot-limit Omaha hand is labeled "om".
                blindsView = Hand.IsLimit ? "lim" : Hand.IsOmaha ? "om" : Hand.IsPotLimit ? "pl" : "nl";
                // Limit games show the big blind and its double as BB/2BB, formatted as integers
                // when the big blind is whole. Other games take BBAmount times 100 truncated to
                // int, so 0.25 gives 25 before BigNumberHelper formats it, and " S" marks a
                // straddle.
                blindsView += Hand.IsLimit
                    ? Hand.BBAmount.IsAlmostEqual(Hand.BBAmount.Rounded(0), 0.000001)
                        ? string.Format("{0}/{1}", BigNumberHelper.GetFormatted((int)Hand.BBAmount), BigNumberHelper.GetFormatted((int)Hand.BBAmount * 2))
                        : string.Format("{0}/{1}", Hand.BBAmount.Rounded(2), Hand.BBAmount.Rounded(2) * 2)
                    : BigNumberHelper.GetFormatted((int)(Hand.BBAmount * 100)) + (Hand.HasStraddle ? " S" : null);
                // "C" is appended to the blinds text for capped games.
                if (Hand.IsCap)
                    blindsView += "C";
                if (Config.ShowAnte && Hand.Ante > 0)
                    blindsView = blindsView + " " + (Hand.Ante < 10 ? Math.Round(Hand.Ante, 2) : Math.Round(Hand.Ante));
            }

            return new TextBlock { Text = blindsView, TextWrapping = TextWrapping.Wrap }.WithFontOptions(new FontOptions
            {
                FontSize = Config.InfoFontSize,
                Foreground = Config.InfoColor,
            });
        }

        /// <summary>
        /// Adds a one-pixel separator at the top, drawn with the shared separator brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSeparator() { this.AddChild(new Separator { Background = SeparatorBrush, VerticalAlignment = VerticalAlignment.Top, Height = 1 }, 0, 0, 0d, 20, 20); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowQuickNoteMenu(IEnumerable<NoteGroup> noteGroups, NicknameRoom player)
        {
            // A null or empty set of note groups leaves the quick-note slot collapsed.
            if (noteGroups == null || !noteGroups.Any())
            {
                return;
            }

            // The style comes from the application resource QuickNoteMenuStyle; WPF FindResource
            // throws if it is missing.
            var quickNoteMenu = new QuickNoteMenu(noteGroups, player, Hand)
            {
                RootHeader = new TextBlock { FontSize = 12, Foreground = Brushes.White, Text = "N" },
                Style = (Style)Application.Current.FindResource("QuickNoteMenuStyle"),
            }.AlignToCenter();
            contentControlForMenu.Content = quickNoteMenu;
            contentControlForMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the same plot as the details menu item and the plot button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenHandPlot() { HandPlotService.OpenFromHandViewProps(props); }

        /// <summary>
        /// Builds the context menu; each command captures the hand argument, not the Hand property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildMenu(Hand hand)
        {
            ContextMenu = new ContextMenu();
            MenuItem copyItem = new MenuItem
            {
                Header = Properties.Poker.HandHistory,
                Command = new RelayCommand(() =>
                {
                    // This item both shows the hand history text through IShowHandHistoryService
                    // and copies it; failures are logged as warnings.
                    if (hand.HH != null)
                    {
                        try
                        {
                            Workflow.GetOrThrow<IShowHandHistoryService>().ShowHandHistory(hand.HHString, false);
                            ClipboardHelper.Copy(hand.HHString);
                        }
                        catch (Exception ex)
                        {
                            LogSessions.Main.LogExceptionUnique("in BuildMenu.CopyHh", ex, null, Gurock.SmartInspect.Level.Warning);
                        }
                    }
                }),
            };

            MenuItem copyHandHistoryItem = new MenuItem
            {
                Header = Properties.Poker.CopyHandHistory,
                Command = new RelayCommand(() =>
                {
                    if (hand.HH != null)
                        ClipboardHelper.Copy(hand.HHString);
                }),
            };

            MenuItem markItem = new MenuItem
            {
                Header = Properties.MainWindow.MarkHand,
                Command = new RelayCommand(
                    () =>
                    {
                        markedHandsProvider.Mark(hand);
                        OnIsMarkedChanged(true);
                    },
                    () => !markedHandsProvider.IsHandMarked(hand)),
            };
            CollapseOnDisabled.SetEnable(markItem, true);

            MenuItem unmarkItem = new MenuItem
            {
                Header = Properties.MainWindow.UnmarkHand,
                Command = new RelayCommand(
                    () =>
                    {
                        markedHandsProvider.Unmark(hand);
                        OnIsMarkedChanged(false);
                    },
                    () => markedHandsProvider.IsHandMarked(hand)),
            };
            CollapseOnDisabled.SetEnable(unmarkItem, true);

            MenuItem detailsItem = new MenuItem
            {
                Header = Properties.Common.HandDetails,
                Command = new RelayCommand(() => HandPlotService.OpenFromHandViewProps(props)),
            };

            // The order of these calls is the order of the items in the menu.
            this.ContextMenu.Items.Add(markItem);
            this.ContextMenu.Items.Add(unmarkItem);
            this.ContextMenu.Items.Add(detailsItem);
            this.ContextMenu.Items.Add(copyItem);
            this.ContextMenu.Items.Add(copyHandHistoryItem);
        }

        /// <summary>
        /// Returns true for every call, so the first focus-player action on each street that passes
        /// the caller's checks gets the stack size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ShowEffStacksize(ActionInHand action, int actionIndex, List<ActionInHand> actionsOnStreet, Streets street) { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateOpenHandPlotButton()
        {
            // Application.Current?. yields a null style when no application is running, instead of
            // throwing.
            var openGraphButton = new MaterialDalronexDesign.ImageIcon
            {
                Style = (Style)Application.Current?.FindResource("BorderedTransparentButton"),
                Padding = new Thickness(4),
                Content = new Rectangle
                {
                    Width = 16,
                    Height = 16,
                    Fill = "#80FFFFFF".ToBrush(),
                    OpacityMask = new ImageBrush
                    {
                        ImageSource = new BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/AltaNor/HandView/handPlot.png")),
                    },
                    RenderTransform = new RotateTransform(180, 8, 8),
                },
            }.AlignToCenter().WithMargin(6, 0, 17, 0);

            // Clicking opens the hand plot from the same props this view was built from.
            openGraphButton.Click += (s, e) => HandPlotService.OpenFromHandViewProps(props);
            rootPanel.Children.Add(openGraphButton);
        }
    }
}
