/*
 * Backs the hand-view settings screen. SetModel copies a ConfigHandView into bindable properties
 * and color pickers, and GetModel writes them back into a model. Every property change is routed
 * to OnPropertyChanged by the constructor, and every color picker made by
 * CreateColorPickerViewModel is routed to OnSelectedColorChanged; both call UpdateHand. UpdateHand
 * parses a built-in hand history on a background task, then builds a preview HandView from it,
 * using the current settings from GetModel(), and stores it in Hand. GetModel reads every picker
 * and position entry, so SetModel must have run on this instance before it is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// Choices that look like radio groups, such as amount display, action rows, pot placement and
    /// group placement, are stored as separate bool flags. Each flag maps to its own model field,
    /// except the two placement flags that are derived in SetModel.
    /// </summary>
    public class ConfigHandViewViewModel : ConfigViewModelBase<ConfigHandView>
    {
        /// <summary>
        /// The pickers only refresh the preview when they are built by CreateColorPickerViewModel.
        /// A picker assigned from outside still saves its color through GetModel, and assigning it
        /// raises PropertyChanged once. Later color changes inside it do not reach UpdateHand.
        /// </summary>
        private ColorPickerViewModel _backgroundColor;
        private ColorPickerViewModel _potColor;
        private ColorPickerViewModel _infoColor;
        private ColorPickerViewModel _groupColor;
        private ColorPickerViewModel _heartsColor;
        private ColorPickerViewModel _spadesColor;
        private ColorPickerViewModel _diamondsColor;
        private ColorPickerViewModel _clubsColor;
        /// <summary>
        /// Keyed by seat position. SetModel fills exactly eleven entries, UTG through Straddle, and
        /// GetModel reads each of them with the indexer. A dictionary missing any one of those keys
        /// makes GetModel throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Positions, ColorPickerViewModel> _positionsColors;
        /// <summary>
        /// Font and card sizes are copied to and from the model as is; this class does no range
        /// check on them.
        /// </summary>
        private double _actionFontSize;
        private double _herosActionFontSize;
        private double _potFontSize;
        private double _groupFontSize;
        private double _infoFontSize;
        private double _stacksizeFontSize;
        private double _cardsSize;
        /// <summary>
        /// The three amount flags are copied independently from three model flags. Setting one here
        /// does not clear the other two.
        /// </summary>
        private bool _isAmountInBB;
        private bool _isAmountInChips;
        private bool _doNotShowAmount;
        private bool _isAllActionsInARow;
        private bool _isActionsInRoundPerRow;
        private bool _isEveryActionInANewRow;
        private bool _isHerosActionBold;
        private bool _isPotAboveBoardCards;
        private bool _isPotUnderBoardCards;
        /// <summary>
        /// Has no model field of its own. SetModel derives it from the above and under flags, and
        /// GetModel does not write it, so this placement is persisted as both of those flags being
        /// false.
        /// </summary>
        private bool _isPotToTheRightOfBoardCards;
        private bool _isPotInScopes;
        /// <summary>
        /// Like the pot-to-the-right flag, this is derived in SetModel from the group above and
        /// below flags and is never written back by GetModel.
        /// </summary>
        private bool _isGroupdOnTheLeftOfCards;
        private bool _isGroupAboveCards;
        private bool _isGroupBelowCards;
        private bool _showEffStacksize;
        private string _actionSeprator;
        private ColorPickerViewModel _cardsAbbreviationColor;
        private bool _showBlindsLevelBeforeCards;
        private bool _showAnte;
        /// <summary>
        /// The preview built by UpdateHand. Each rebuild replaces it with a new HandView.
        /// </summary>
        private HandView _hand;
        private bool _autoReplay;

        public List<double> AvailableFontSizes { get; set; }
        public List<double> AvailableCardSizes { get; set; }

        public ConfigHandViewViewModel(ConfigHandView model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // Subscribing after the base constructor returns means any PropertyChanged raised
            // during base construction starts no preview. From here on, every property assignment
            // calls UpdateHand, including each assignment made inside SetModel.
            PropertyChanged += OnPropertyChanged;
        }

        // Appearence
        public ColorPickerViewModel BackgroundColor
        {
            get { return _backgroundColor; }
            // Setters raise PropertyChanged without comparing old and new values, so assigning an
            // unchanged value still triggers a preview rebuild.
            set
            {
                _backgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }

        public ColorPickerViewModel PotColor
        {
            get { return _potColor; }
            set
            {
                _potColor = value;
                RaisePropertyChanged("PotColor");
            }
        }

        public ColorPickerViewModel InfoColor
        {
            get { return _infoColor; }
            set
            {
                _infoColor = value;
                RaisePropertyChanged("InfoColor");
            }
        }

        public ColorPickerViewModel GroupColor
        {
            get { return _groupColor; }
            set
            {
                _groupColor = value;
                RaisePropertyChanged("GroupColor");
            }
        }

        public ColorPickerViewModel HeartsColor
        {
            get { return _heartsColor; }
            set
            {
                _heartsColor = value;
                RaisePropertyChanged("HeartsColor");
            }
        }

        public ColorPickerViewModel SpadesColor
        {
            get { return _spadesColor; }
            set
            {
                _spadesColor = value;
                RaisePropertyChanged("SpadesColor");
            }
        }

        public ColorPickerViewModel DiamondsColor
        {
            get { return _diamondsColor; }
            set
            {
                _diamondsColor = value;
                RaisePropertyChanged("DiamondsColor");
            }
        }

        public ColorPickerViewModel ClubsColor
        {
            get { return _clubsColor; }
            set
            {
                _clubsColor = value;
                RaisePropertyChanged("ClubsColor");
            }
        }

        public Dictionary<Positions, ColorPickerViewModel> PositionsColors
        {
            get { return _positionsColors; }
            // Replacing the whole dictionary raises PropertyChanged, but changing an entry in
            // place does not. Color edits on individual entries reach the preview through each
            // picker's own SelectedColorChanged subscription.
            set
            {
                _positionsColors = value;
                RaisePropertyChanged("PositionsColors");
            }
        }

        public double ActionFontSize
        {
            get { return _actionFontSize; }
            set
            {
                _actionFontSize = value;
                RaisePropertyChanged("ActionFontSize");
            }
        }

        public double HerosActionFontSize
        {
            get { return _herosActionFontSize; }
            set
            {
                _herosActionFontSize = value;
                RaisePropertyChanged("HerosActionFontSize");
            }
        }

        public double PotFontSize
        {
            get { return _potFontSize; }
            set
            {
                _potFontSize = value;
                RaisePropertyChanged("PotFontSize");
            }
        }

        public double GroupFontSize
        {
            get { return _groupFontSize; }
            set
            {
                _groupFontSize = value;
                RaisePropertyChanged("GroupFontSize");
            }
        }

        public double InfoFontSize
        {
            get { return _infoFontSize; }
            set
            {
                _infoFontSize = value;
                RaisePropertyChanged("InfoFontSize");
            }
        }

        public double StacksizeFontSize
        {
            get { return _stacksizeFontSize; }
            set
            {
                _stacksizeFontSize = value;
                RaisePropertyChanged("StacksizeFontSize");
            }
        }

        public double CardsSize
        {
            get { return _cardsSize; }
            set
            {
                // Stored in the model as CardsWidth; SetModel and GetModel map between the two
                // names.
                _cardsSize = value;
                RaisePropertyChanged("CardsSize");
            }
        }

        // Action size
        public bool IsAmountInBB
        {
            get { return _isAmountInBB; }
            set
            {
                _isAmountInBB = value;
                RaisePropertyChanged("IsAmountInBB");
            }
        }

        public bool IsAmountInChips
        {
            get { return _isAmountInChips; }
            set
            {
                // Mapped to the model's AmountInDollars flag in both directions.
                _isAmountInChips = value;
                RaisePropertyChanged("IsAmountInChips");
            }
        }

        public bool DoNotShowAmount
        {
            get { return _doNotShowAmount; }
            set
            {
                // Mapped to the model's ToNotShowAmount flag.
                _doNotShowAmount = value;
                RaisePropertyChanged("DoNotShowAmount");
            }
        }

        // Action allignment view
        public bool IsAllActionsInARow
        {
            get { return _isAllActionsInARow; }
            set
            {
                _isAllActionsInARow = value;
                RaisePropertyChanged("IsAllActionsInARow");
            }
        }

        public bool IsActionsInRoundPerRow
        {
            get { return _isActionsInRoundPerRow; }
            set
            {
                // Corresponds to the model's IsOneActionRoundInOneRow, and the property below
                // corresponds to IsEveryActionInOneRow.
                _isActionsInRoundPerRow = value;
                RaisePropertyChanged("IsActionsInRoundPerRow");
            }
        }

        public bool IsEveryActionInANewRow
        {
            get { return _isEveryActionInANewRow; }
            set
            {
                _isEveryActionInANewRow = value;
                RaisePropertyChanged("IsEveryActionInANewRow");
            }
        }

        public bool IsHerosActionBold
        {
            get { return _isHerosActionBold; }
            set
            {
                _isHerosActionBold = value;
                RaisePropertyChanged("IsHerosActionBold");
            }
        }

        // Pot Allignment View
        public bool IsPotAboveBoardCards
        {
            get { return _isPotAboveBoardCards; }
            set
            {
                _isPotAboveBoardCards = value;
                RaisePropertyChanged("IsPotAboveBoardCards");
            }
        }

        public bool IsPotUnderBoardCards
        {
            get { return _isPotUnderBoardCards; }
            set
            {
                _isPotUnderBoardCards = value;
                RaisePropertyChanged("IsPotUnderBoardCards");
            }
        }

        public bool IsPotToTheRightOfBoardCards
        {
            get { return _isPotToTheRightOfBoardCards; }
            set
            {
                _isPotToTheRightOfBoardCards = value;
                RaisePropertyChanged("IsPotToTheRightOfBoardCards");
            }
        }

        public bool IsPotInScopes
        {
            get { return _isPotInScopes; }
            set
            {
                _isPotInScopes = value;
                RaisePropertyChanged("IsPotInScopes");
            }
        }

        // Group Allignment View
        public bool IsGroupdOnTheLeftOfCards
        {
            get { return _isGroupdOnTheLeftOfCards; }
            set
            {
                _isGroupdOnTheLeftOfCards = value;
                RaisePropertyChanged("IsGroupdOnTheLeftOfCards");
            }
        }

        public bool IsGroupAboveCards
        {
            get { return _isGroupAboveCards; }
            set
            {
                _isGroupAboveCards = value;
                RaisePropertyChanged("IsGroupAboveCards");
            }
        }

        public bool IsGroupBelowCards
        {
            get { return _isGroupBelowCards; }
            set
            {
                _isGroupBelowCards = value;
                RaisePropertyChanged("IsGroupBelowCards");
            }
        }

        // Effective Stacksize
        public bool ShowEffStacksize
        {
            get { return _showEffStacksize; }
            set
            {
                _showEffStacksize = value;
                RaisePropertyChanged("ShowEffStacksize");
            }
        }

        // Action seprator string
        public string ActionSeprator
        {
            get { return _actionSeprator; }
            set
            {
                // Copied nowhere by SetModel or GetModel, so a value set here is not persisted to
                // the model.
                _actionSeprator = value;
                RaisePropertyChanged("ActionSeprator");
            }
        }

        public ColorPickerViewModel CardsAbbreviationColor
        {
            get { return _cardsAbbreviationColor; }
            set
            {
                _cardsAbbreviationColor = value;
                RaisePropertyChanged("CardsAbbreviationColor");
            }
        }

        public bool ShowBlindsLevelBeforeCards
        {
            get { return _showBlindsLevelBeforeCards; }
            set
            {
                _showBlindsLevelBeforeCards = value;
                RaisePropertyChanged("ShowBlindsLevelBeforeCards");
            }
        }

        public bool ShowAnte
        {
            get { return _showAnte; }
            set
            {
                _showAnte = value;
                RaisePropertyChanged("ShowAnte");
            }
        }

        public HandView Hand
        {
            get { return _hand; }
            set
            {
                _hand = value;
                // OnPropertyChanged ignores this name. Because UpdateHand assigns Hand, any other
                // name would make each rebuild start another one.
                RaisePropertyChanged("Hand");
            }
        }

        public bool AutoReplay
        {
            get { return _autoReplay; }
            set
            {
                _autoReplay = value;
                RaisePropertyChanged("AutoReplay");
            }
        }

        /// <summary>
        /// Every line assigns through a property setter, so one call raises many PropertyChanged
        /// events and starts an UpdateHand for each. Each call also creates all pickers anew, each
        /// already subscribed to the preview.
        /// </summary>
        public override void SetModel(ConfigHandView model)
        {
            // Appearence
            BackgroundColor = CreateColorPickerViewModel(model.BackgroundColor);
            PotColor = CreateColorPickerViewModel(model.PotColor);
            InfoColor = CreateColorPickerViewModel(model.InfoColor);
            GroupColor = CreateColorPickerViewModel(model.GroupColor);

            //hands//
            HeartsColor = CreateColorPickerViewModel(model.HeartsColor);
            SpadesColor = CreateColorPickerViewModel(model.SpadesColor);
            DiamondsColor = CreateColorPickerViewModel(model.DiamondsColor);
            ClubsColor = CreateColorPickerViewModel(model.ClubsColor);

            //Players name//
            PositionsColors = new Dictionary<Positions, ColorPickerViewModel>
            {
                { Positions.UTG, CreateColorPickerViewModel(model.UtgColor) },
                { Positions.UTG1, CreateColorPickerViewModel(model.Utg1Color) },
                { Positions.UTG2, CreateColorPickerViewModel(model.Utg2Color) },
                { Positions.MP, CreateColorPickerViewModel(model.MpColor) },
                { Positions.MP1, CreateColorPickerViewModel(model.Mp1Color) },
                { Positions.MP2, CreateColorPickerViewModel(model.Mp2Color) },
                { Positions.CO, CreateColorPickerViewModel(model.COColor) },
                { Positions.BTN, CreateColorPickerViewModel(model.BtnColor) },
                { Positions.SB, CreateColorPickerViewModel(model.SBColor) },
                { Positions.BB, CreateColorPickerViewModel(model.BBColor) },
                { Positions.Straddle, CreateColorPickerViewModel(model.StraddleColor) },
            };

            // CardsWidth from the model becomes CardsSize here. The other sizes are copied under
            // matching names.
            ActionFontSize = model.ActionFontSize;
            HerosActionFontSize = model.HerosActionFontSize;
            PotFontSize = model.PotFontSize;
            GroupFontSize = model.GroupFontSize;
            InfoFontSize = model.InfoFontSize;
            CardsSize = model.CardsWidth;
            StacksizeFontSize = model.StacksizeFontSize;

            // Action size
            IsAmountInBB = model.AmountInBB;
            // Chips in this class correspond to AmountInDollars in the model.
            IsAmountInChips = model.AmountInDollars;
            DoNotShowAmount = model.ToNotShowAmount;

            // Action allignment view
            IsAllActionsInARow = model.IsAllActionInOneRow;
            IsActionsInRoundPerRow = model.IsOneActionRoundInOneRow;
            IsEveryActionInANewRow = model.IsEveryActionInOneRow;

            // Pot Allignment View
            IsPotAboveBoardCards = model.IsPotAboveBoardCards;
            IsPotInScopes = model.IsPotInScopes;
            IsPotUnderBoardCards = model.IsPotUnderBoardCards;
            // Derived, not read. With above false and under false this becomes true; if either is
            // true it becomes false. A model with both above and under true gives two true flags
            // here and this one false.
            IsPotToTheRightOfBoardCards = !model.IsPotUnderBoardCards && !model.IsPotAboveBoardCards;

            // Group Allignment View
            IsGroupAboveCards = model.IsGroupAboveBoardCards;
            IsGroupBelowCards = model.IsGroupUnderBoardCards;
            // Same derivation as the pot placement. Example: above false and under false gives
            // left-of-cards true; above true gives it false.
            IsGroupdOnTheLeftOfCards = !model.IsGroupAboveBoardCards && !model.IsGroupUnderBoardCards;

            ShowAnte = model.ShowAnte;
            ShowBlindsLevelBeforeCards = model.ShowBlindsLevelBeforeCards;
            IsHerosActionBold = model.IsHerosActionBold;
            // Created through the same factory, so changing the abbreviation color also rebuilds
            // the preview.
            CardsAbbreviationColor = CreateColorPickerViewModel(model.CardsAbbreviationForeground);

            AutoReplay = model.AutoReplay;

            ShowEffStacksize = model.ShowEffStacksize;
        }

        /// <summary>
        /// Writes into the instance passed in and returns that same instance, not a copy. If
        /// SetModel never ran, the picker fields and PositionsColors are null and the first read
        /// throws NullReferenceException.
        /// </summary>
        public override ConfigHandView GetModel(ConfigHandView model)
        {
            // Appearence
            model.BackgroundColor = BackgroundColor.SelectedColor;
            model.PotColor = PotColor.SelectedColor;
            model.InfoColor = InfoColor.SelectedColor;
            model.GroupColor = GroupColor.SelectedColor;

            model.HeartsColor = HeartsColor.SelectedColor;
            model.SpadesColor = SpadesColor.SelectedColor;
            model.DiamondsColor = DiamondsColor.SelectedColor;
            model.ClubsColor = ClubsColor.SelectedColor;

            // Each position is read by indexer, so all eleven keys that SetModel puts in must
            // still be present.
            model.UtgColor = PositionsColors[Positions.UTG].SelectedColor;
            model.Utg1Color = PositionsColors[Positions.UTG1].SelectedColor;
            model.Utg2Color = PositionsColors[Positions.UTG2].SelectedColor;
            model.MpColor = PositionsColors[Positions.MP].SelectedColor;
            model.Mp1Color = PositionsColors[Positions.MP1].SelectedColor;
            model.Mp2Color = PositionsColors[Positions.MP2].SelectedColor;
            model.COColor = PositionsColors[Positions.CO].SelectedColor;
            model.BtnColor = PositionsColors[Positions.BTN].SelectedColor;
            model.SBColor = PositionsColors[Positions.SB].SelectedColor;
            model.BBColor = PositionsColors[Positions.BB].SelectedColor;
            model.StraddleColor = PositionsColors[Positions.Straddle].SelectedColor;

            model.ActionFontSize = ActionFontSize;
            model.HerosActionFontSize = HerosActionFontSize;
            model.PotFontSize = PotFontSize;
            model.GroupFontSize = GroupFontSize;
            model.InfoFontSize = InfoFontSize;
            model.CardsWidth = CardsSize;
            model.StacksizeFontSize = StacksizeFontSize;

            // Action size
            model.AmountInBB = IsAmountInBB;
            model.AmountInDollars = IsAmountInChips;
            model.ToNotShowAmount = DoNotShowAmount;

            // Action allignment view
            model.IsAllActionInOneRow = IsAllActionsInARow;
            model.IsEveryActionInOneRow = IsEveryActionInANewRow;
            model.IsOneActionRoundInOneRow = IsActionsInRoundPerRow;

            // Pot Allignment View
            model.IsPotAboveBoardCards = IsPotAboveBoardCards;
            model.IsPotInScopes = IsPotInScopes;
            // The pot-right and group-left flags have no model fields. They are implied by the
            // above and under flags written here both being false.
            model.IsPotUnderBoardCards = IsPotUnderBoardCards;

            // Group Allignment View
            model.IsGroupAboveBoardCards = IsGroupAboveCards;
            model.IsGroupUnderBoardCards = IsGroupBelowCards;
            model.ShowAnte = ShowAnte;
            model.ShowBlindsLevelBeforeCards = ShowBlindsLevelBeforeCards;
            model.IsHerosActionBold = IsHerosActionBold;
            model.CardsAbbreviationForeground = CardsAbbreviationColor.SelectedColor;
            model.AutoReplay = AutoReplay;
            model.ShowEffStacksize = ShowEffStacksize;

            return model;
        }

        /// <summary>
        /// Declared async void, so no caller can await it or catch its exceptions. Several rebuilds
        /// can be in flight at once, and each one assigns Hand when it finishes.
        /// </summary>
        private async void UpdateHand()
        {
            // Fixed sample: a six-seat tournament hand with antes, blinds, all four streets and a
            // showdown, so every element the settings style appears in the preview. Pot check: six
            // antes of 3 (18) plus the small blind 15, then 60 from each player preflop (120), 60
            // each on the flop (120) and 110 each on the river (220), totals 493, matching the
            // summary line.
            const string hh =
                @"PokerStars Hand #111013460695: Tournament #858085477, $193.52+$6.48 USD Hold'em No Limit - Level II (15/30) - 2014/01/30 15:37:59 ET
Table '858085477 1' 6-max Seat #6 is the button
Seat 1: GreenFalcon (450 in chips) 
Seat 2: BlueHeron (672 in chips) 
Seat 3: RedMaple (502 in chips) 
Seat 4: SilverPine (564 in chips) 
Seat 5: GoldenOwl (372 in chips) 
Seat 6: QuietTiger (440 in chips) 
GreenFalcon: posts the ante 3
BlueHeron: posts the ante 3
RedMaple: posts the ante 3
SilverPine: posts the ante 3
GoldenOwl: posts the ante 3
QuietTiger: posts the ante 3
GreenFalcon: posts small blind 15
BlueHeron: posts big blind 30
*** HOLE CARDS ***
RedMaple: folds 
SilverPine: folds 
GoldenOwl: folds 
QuietTiger: raises 30 to 60
GreenFalcon: folds 
BlueHeron: calls 30
*** FLOP *** [3s Js Kh]
BlueHeron: checks 
QuietTiger: bets 60
BlueHeron: calls 60
*** TURN *** [3s Js Kh] [3c]
BlueHeron: checks 
QuietTiger: checks 
*** RIVER *** [3s Js Kh 3c] [2d]
BlueHeron: checks 
QuietTiger: bets 110
BlueHeron: calls 110
*** SHOW DOWN ***
QuietTiger: shows [Tc 8c] (a pair of Threes)
BlueHeron: shows [Jc 7c] (two pair, Jacks and Threes)
BlueHeron collected 493 from pot
*** SUMMARY ***
Total pot 493 | Rake 0 
Board [3s Js Kh 3c 2d]
Seat 1: GreenFalcon (small blind) folded before Flop
Seat 2: BlueHeron (big blind) showed [Jc 7c] and won (493) with two pair, Jacks and Threes
Seat 3: RedMaple folded before Flop (didn't bet)
Seat 4: SilverPine folded before Flop (didn't bet)
Seat 5: GoldenOwl folded before Flop (didn't bet)
Seat 6: QuietTiger (button) showed [Tc 8c] and lost with a pair of Threes
";

            // Parsing runs on a thread-pool task; the await hands the parsed hand back to this
            // method when it completes.
            var handToShow = await Task.Factory.StartNew(() =>
                {
                    var hand = ParseAndProcess.Hand.FromHandHistory(hh);
                    // The game type is filled in by hand here rather than derived from the text: a
                    // tournament, not cash, with Id 1.
                    hand.GameTypeOption = new GameTypeOption()
                    {
                        Id = 1,
                        GameType = new GameType()
                        {
                            IsTourney = true,
                            IsCash = false
                        }
                    };

                    return hand;
                });

            // The build happens inside DispatcherHelper.InvokeIfNotSTA. GetModel() is called at
            // build time, so the preview uses the settings current when parsing finishes, not when
            // UpdateHand started.
            DispatcherHelper.InvokeIfNotSTA(() =>
                {
                    // Seen from the seat-6 player on the button, tagged with a group whose
                    // abbreviation is "Top Pair", with no replayer assigned.
                    Hand = new HandView(HandViewProps.Create(handToShow)
                                .Player("QuietTiger")
                                .Group(new FilterGroup() { Abbreviation = "Top Pair" })
                                .AssignReplayer(false)
                                .Config(GetModel())
                                .Build());
                });
        }

        private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without this check, setting Hand in UpdateHand would raise PropertyChanged and call
            // UpdateHand again, endlessly.
            if (e.PropertyName == "Hand") return;
            UpdateHand();
        }

        /// <summary>
        /// when color changed for any config
        /// </summary>
        /// <param name="newColor"></param>
        private void OnSelectedColorChanged(string newColor)
        {
            // Every picker built by CreateColorPickerViewModel lands here. The new color value is
            // not used, because UpdateHand reads every color again through GetModel.
            UpdateHand();
        }

        private ColorPickerViewModel CreateColorPickerViewModel(string color)
        {
            // The picker starts with the model's color string. The subscription below is added
            // before the picker is returned, so every picker SetModel creates refreshes the
            // preview when its selection changes.
            ColorPickerViewModel colorPickerViewModel = new ColorPickerViewModel(color);
            colorPickerViewModel.SelectedColorChanged += OnSelectedColorChanged;
            return colorPickerViewModel;
        }
    }
}
