/*
 * Loads a DisplayOptions into editable child view models and flags, and writes them back into a
 * DisplayOptions. SetModel builds range, position, filter-list, opportunity-filter and rooms view
 * models from the model and copies its flags. It then raises ModelUpdated, and only after that
 * attaches handlers so that edits inside most child view models raise Changed. Several stack-size
 * criteria are stored as a pair of BB and M ranges, at most one of them narrowed; SetModel infers
 * the unit from which one is narrowed, and GetModel resets both and writes back only the selected
 * unit. Rooms are saved either as an include list or as an exclude list, depending on how many are
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.RoomsDialog;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Editor-side counterpart of DisplayOptions, built on the shared ViewModelBase; the two
    /// overrides SetModel and GetModel are the only places where data moves between this view model
    /// and the model.
    /// </summary>
    public class DisplayOptionsViewModel : global::Common.ViewModelBase<DisplayOptions>
    {
	    /// <summary>
	    /// Raised once near the end of SetModel, after IsSettingModel is back to false and before
	    /// any child handlers are attached. The empty delegate lets it be invoked without a null
	    /// check.
	    /// </summary>
	    public event Action ModelUpdated = delegate { };
	    /// <summary>
	    /// Raised by the handlers below whenever a subscribed child view model changes a property
	    /// or a filter list changes its items; changes to this class's own bool properties do not
	    /// raise it.
	    /// </summary>
	    public event Action Changed = delegate { };
        /// <summary>
        /// Shared by all instances and filled lazily through AllRoomsList; because ToList copies
        /// the rooms when first read, later changes to RoomsHelper.AllRooms are not reflected here.
        /// </summary>
        public static List<Rooms> _allRoomsList;

        public DisplayOptionsViewModel(DisplayOptions model) : base(model)
        {
        }



        /// <summary>
        /// Builds the cached list on first access and returns the same list on every later access.
        /// </summary>
        public static List<Rooms> AllRoomsList => _allRoomsList ?? (_allRoomsList = RoomsHelper.AllRooms.ToList());
        /// <summary>
        /// Set to true at the start of SetModel and back to false just before ModelUpdated is
        /// raised, so it is already false while IsIgnored, the opportunity view models, the rooms
        /// dialog and the straddle flags are assigned.
        /// </summary>
        public bool IsSettingModel=false;
	    /// <summary>
	    /// Replaces every child view model with a fresh one built from the model, so references to
	    /// earlier children held elsewhere no longer reflect this editor. The order matters:
	    /// children are created and adjusted first, ModelUpdated is raised, and handlers that raise
	    /// Changed are attached last, so the loading itself does not raise Changed.
	    /// </summary>
	    public override void SetModel(DisplayOptions model)
	    {
			IsSettingModel = true;

			// Falls back to the default player range and disallows an infinite right bound, so the
			// upper limit of players in hand is always a finite number.
			PlayersInHandRange = new RangeViewModel(model.InitialPlayersRange, DisplayOptions.Default.InitialPlayersRange){IsRightInfinityPossible = false};
		    BigBlindRange = new RangeViewModel(model.BBRange, Range.ZeroToInfInstance);
		    AnteRange = new RangeViewModel(model.Ante, Range.ZeroToInfInstance);
			// Update Stacksize
			if (model.InitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				// A stack criterion counts as being in M only when its M range differs from
				// ZeroToInf; otherwise the BB range is shown. For example, a model with BB 10–50
				// and M ZeroToInf loads 10–50 with IsStacksizeInBB set. If both ranges are
				// ZeroToInf the BB branch wins. Only the matching flag is assigned; its partner
				// keeps its previous value.
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsStacksizeInBB = true;
			}
			else
			{
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsStacksizeInM = true;
			}

			if (model.EffInitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				// Same BB/M inference as above, applied to the initial effective stack.
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInBB = true;
			}
			else
			{
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInM = true;
			}

		    // Update effstack vs hero
		    if (model.EffInitialStackVsHeroInM.Equals(Range.ZeroToInf))
		    {
			    // Same inference for the effective stack against hero: an M range equal to
			    // ZeroToInf means the BB range is the one in use.
			    EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInBB, Range.ZeroToInfInstance);
			    IsEffStackVsHeroInBB = true;
		    }
		    else
		    {
			    EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInM, Range.ZeroToInfInstance);
			    IsEffStackVsHeroInM = true;
		    }

		    // Update hero stacksize
		    if (model.HerosInitialStacksizeInMRange.Equals(Range.ZeroToInf))
		    {
			    // Same inference for hero's own initial stack.
			    HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInBBRange, Range.ZeroToInfInstance);
			    IsHerosStacksizeInBB = true;
		    }
		    else
		    {
			    HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInMRange, Range.ZeroToInfInstance);
			    IsHerosStacksizeInM = true;
		    }

		    // update EffStackInitial among next players
		    if (model.EffInitialStackAmongNextPlayersInM.Equals(Range.ZeroToInf))
		    {
			    // Same inference for the effective stack among the next players to act.
			    EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInBB,
				    Range.ZeroToInfInstance);
			    IsEffStackAmongNextPlayersInBB = true;
		    }
		    else
		    {
			    EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInM,
				    Range.ZeroToInfInstance);
			    IsEffStackAmongNextPlayersInM = true;
		    }

			// Unlike the paired criteria above, this one is stored as a single range plus an
			// explicit unit flag, so both unit flags are set here and exactly one of them is true.
			EffStackOnFirstActionRange = new RangeViewModel(model.EffStackOnFirstActionRange,
			    Range.ZeroToInf);
		    IsEffStackOnFirstActionInBB = model.IsEffStackOnFirstActionInBB;
		    IsEffStackOnFirstActionInM = !IsEffStackOnFirstActionInBB;

		    // Same single-range-plus-flag scheme as the first-action range, with the M flag
		    // derived as the complement of the stored BB flag.
		    EffStackOnFirstActionAmongVpipedRange = new RangeViewModel(
			    model.EffStackOnFirstActionAmongVpipedRange,
			    Range.ZeroToInf);
		    IsEffStackOnFirstActionAmongVpipedInBB = model.IsEffStackOnFirstActionAmongVpipedInBB;
		    IsEffStackOnFirstActionAmongVpipedInM = !model.IsEffStackOnFirstActionAmongVpipedInBB;

		    HandsRange = new RangeViewModel(model.HandsRange, Range.ZeroToInfInstance);
		    IsZoom = model.IsZoom;

	        IsNotPacific = model.IsNotPacific;
            ChipsumRange = new RangeViewModel(model.Chipsum, Range.ZeroToInfInstance);
		    // Player and hero positions each get their own dialog view model built from the stored
		    // selection.
		    PlayersPositions = new PositionsDialogViewModel(model.Position);
		    HerosPositions = new PositionsDialogViewModel(model.HerosPosition);		    
		    IsReg = model.IsReg;
		    IsFish = model.IsFish;
		    ShowOnPreflop = model.ShowOnPreflop;
		    ShowOnFlop = model.ShowOnFlop;
		    ShowOnTurn = model.ShowOnTurn;
		    ShowOnRiver = model.ShowOnRiver;
		    // The preflop flags are renamed on load: acting after hero maps from the model's
		    // in-position flag and acting before hero from its out-of-position flag. Each setter
		    // also recomputes IsActsOnPreflopDoesntMatter.
		    IsActsOnPreflopAfterHero = model.IsInPositionToHeroPreflop;
		    IsActsOnPreflopBeforeHero = model.IsOutOfPositionToHeroPreflop;

			// Each assignment also recomputes IsPositionPostlopDoesntMatter through the setter.
			IsInPositionToHeroOnPostflop = model.IsInPositionToHero;
			IsOutOfPositionToHeroOnPostflop = model.IsOutOfPositionToHero;

		    // Falls back to the default players-left range, and the right bound may not be
		    // infinite.
		    PlayersLeftInHandRange = new RangeViewModel(model.PlayersLeftRange, DisplayOptions.Default.PlayersLeftRange)
		    {
			    IsRightInfinityPossible = false
		    }; 

			// Clamps the range to 2–10 players; for example, a stored 1–12 loads as 2–10. Because
			// the handlers are not attached yet, this adjustment does not raise Changed, and it
			// reaches the model only when GetModel is called.
			if (PlayersLeftInHandRange.Left < 2)
				 PlayersLeftInHandRange.Left = 2;

			if(PlayersLeftInHandRange.Right > 10)
				PlayersLeftInHandRange.Right = 10;

		    HideIfPlayerFolded = model.HideWhenPlayerFolded;

            // The model keeps filter ids; GetEntities resolves them to Filter entities for the
            // list view models, and GetModel maps them back to ids.
            IncludingFilters = new FiltersListViewModel(model.FiltersToHit.GetEntities<Filter>().ToList());
            ExcludingFilters = new FiltersListViewModel(model.ExcludingFilters.GetEntities<Filter>().ToList());                
            IsExcludingFiltersOr = model.IsExcludingFiltersOR;
            IsIncludingFiltersOr = model.IsIncludingFiltersOR;

            IsPlayerDid3bet = model.IsPlayerDid3bet;
            IsPlayerDidCall3bet = model.IsPlayerDidCall3bet;
            IsPlayerDidCallOpenRaise = model.IsPlayerDidCallOpenRaise;
            IsPlayerDidOpenRaise = model.IsPlayerDidOpenRaise;
            IsHuOnFlop = model.IsHuOnFlop;

            // Cleared before ModelUpdated so that listeners see loading as finished.
            IsSettingModel = false;
            ModelUpdated();
		    // From here on, any property change on these child view models raises Changed,
		    // whatever the property name.
		    PlayersInHandRange.PropertyChanged += BaseRange_PropertyChanged;
		    BigBlindRange.PropertyChanged += BaseRange_PropertyChanged;
		    AnteRange.PropertyChanged += BaseRange_PropertyChanged;
		    ChipsumRange.PropertyChanged += BaseRange_PropertyChanged;
		    PlayersPositions.PropertyChanged += BaseRange_PropertyChanged;
		    HerosPositions.PropertyChanged += BaseRange_PropertyChanged;
		    HandsRange.PropertyChanged += BaseRange_PropertyChanged;
		    PlayersLeftInHandRange.PropertyChanged += BaseRange_PropertyChanged;
		    StacksizeRange.PropertyChanged += BaseRange_PropertyChanged;
		    HerosStacksizeRange.PropertyChanged += BaseRange_PropertyChanged;
		    EffStackVsHeroRange.PropertyChanged += BaseRange_PropertyChanged;
		    EffStacksizeRange.PropertyChanged += BaseRange_PropertyChanged;
		    EffStackOnFirstActionAmongVpipedRange.PropertyChanged += BaseRange_PropertyChanged;
		    EffStackOnFirstActionRange.PropertyChanged += BaseRange_PropertyChanged;
		    EffStackAmongNextPlayersRange.PropertyChanged += BaseRange_PropertyChanged;

	        // The filter lists are watched at the collection level, so adding or removing a filter
	        // raises Changed; each list has its own handler.
	        IncludingFilters.Items.CollectionChanged += Items_CollectionChanged1;
            ExcludingFilters.Items.CollectionChanged += Items_CollectionChanged;
            // Assigned after ModelUpdated has fired, as are the properties below.
            IsIgnored = model.IsIgnored;

		    // Created and subscribed in one step, after ModelUpdated, like the opportunity filter
		    // below.
		    OpportunitiesRange = new RangeViewModel(model.Opportunities, Range.ZeroToInf);
		    OpportunitiesRange.PropertyChanged += BaseRange_PropertyChanged;

		    // A filter is preselected only when the stored id is non-zero, was marked as set
		    // manually, and still refers to a valid Filter. GetEntityOrThrow is reached only after
		    // all three checks pass; otherwise null is passed.
		    OpportunitiesFilterDialog =
			    new SelectableMultiEntityViewModel<Filter>(
				    model.OpportuniesFilterId != 0 && model.IsOpportunityFilterIdSetManually && model.OpportuniesFilterId.IsValidEntityId<Filter>() ?
				    model.OpportuniesFilterId.GetEntityOrThrow<Filter>() :
				    null, true);

		    OpportunitiesFilterDialog.PropertyChanged += BaseRange_PropertyChanged;

		    // When there is a non-empty exclude list, the preselection is the include list (or all
		    // rooms if that is null) minus the excluded rooms. For example, with no include list
		    // and excluded {A}, every room but A is preselected. Otherwise the include list is
		    // used, falling back to the cached AllRoomsList.
		    RoomsDialog = model.ExcludingRooms?.Count > 0 ? new RoomsDialogViewModel(( model.IncludingRooms ?? RoomsHelper.AllRooms).Except(model.ExcludingRooms).ToList(),true ) : new RoomsDialogViewModel( model.IncludingRooms ?? DisplayOptionsViewModel.AllRoomsList, true);

		    // The posted and not-posted straddle flags are copied independently; nothing here
		    // keeps them exclusive.
		    PlayerPostedStraddle = model.PlayerPostedStraddle;
		    HeroPostedStraddle = model.HeroPostedStraddle;
		    HandHasStraddle = model.HandHasStraddle;

		    PlayerNotPostedStraddle = model.PlayerNotPostedStraddle;
		    HeroNotPostedStraddle = model.HeroNotPostedStraddle;
		    HandHasNotStraddle = model.HandHasNotStraddle;
		}

	    /// <summary>
	    /// Writes into the instance it is given and returns that same instance, so the caller's
	    /// object is mutated. Children's values are read as they are now, including the clamped
	    /// players-left range.
	    /// </summary>
	    public override DisplayOptions GetModel(DisplayOptions model)
	    {
			model.InitialPlayersRange = PlayersInHandRange.GetModel();
			model.BBRange = BigBlindRange.GetModel();

		    model.Ante = AnteRange.GetModel();
			model.Chipsum = ChipsumRange.GetModel();


            model.HideWhenPlayerFolded = HideIfPlayerFolded;



			model.Position = PlayersPositions.GetModel();
			model.HerosPosition = HerosPositions.GetModel();

			// Filter entities are reduced back to their ids, the form in which SetModel reads
			// them.
			model.ExcludingFilters = ExcludingFilters.GetModel().Select(x => x.Id).ToList();
			model.FiltersToHit = IncludingFilters.GetModel().Select(x => x.Id).ToList();
			model.IsExcludingFiltersOR = IsExcludingFiltersOr;
			model.IsIncludingFiltersOR = IsIncludingFiltersOr;


			model.HandsRange = HandsRange.GetModel();
		    
		    // Inverse of the renaming in SetModel: postflop flags map straight across, and the
		    // preflop after/before flags map to in/out of position.
		    model.IsInPositionToHero = IsInPositionToHeroOnPostflop;
		    model.IsOutOfPositionToHero = IsOutOfPositionToHeroOnPostflop;

			model.IsInPositionToHeroPreflop = IsActsOnPreflopAfterHero;
		    model.IsOutOfPositionToHeroPreflop = IsActsOnPreflopBeforeHero;
		    model.IsFish = IsFish;
		    model.IsReg = IsReg;
		    model.IsHuOnFlop = IsHuOnFlop;

		    model.IsNotPacific = IsNotPacific;

            model.IsPlayerDid3bet = IsPlayerDid3bet;
            model.IsPlayerDidCall3bet = IsPlayerDidCall3bet;
            model.IsPlayerDidCallOpenRaise = IsPlayerDidCallOpenRaise;
            model.IsPlayerDidOpenRaise = IsPlayerDidOpenRaise;
            model.IsZoom = IsZoom;
            model.PlayersLeftRange = PlayersLeftInHandRange.GetModel();

			model.ShowOnFlop = ShowOnFlop;
		    model.ShowOnPreflop = ShowOnPreflop;
		    model.ShowOnTurn = ShowOnTurn;
		    model.ShowOnRiver = ShowOnRiver;

		    model.IsIgnored = IsIgnored;

		    // The assignments below rely on C# binding each else to the nearest if, so the else
		    // picks M and the outer if has no else. If the range is ZeroToInf, both stored ranges
		    // stay ZeroToInf and the chosen unit is lost; SetModel will then show BB.
		    model.InitialStacksizeInBBRange = Range.ZeroToInf; //обнуляем на случай выбора противоположного критерия
		    model.InitialStacksizeInMRange = Range.ZeroToInf;
			// For example, a range of 20–40 with IsStacksizeInBB false stores M 20–40 and BB
			// ZeroToInf, which lets SetModel's Equals check pick M on reload. Only the BB flag is
			// read; false means M.
			if (!StacksizeRange.GetModel().Equals(Range.ZeroToInf))
				if (IsStacksizeInBB)
					model.InitialStacksizeInBBRange = StacksizeRange.GetModel();
				else
					model.InitialStacksizeInMRange = StacksizeRange.GetModel();

			// Same reset-then-write pattern for hero's initial stack.
			model.HerosInitialStacksizeInBBRange = Range.ZeroToInf;
			model.HerosInitialStacksizeInMRange = Range.ZeroToInf;

			if (!HerosStacksizeRange.GetModel().Equals(Range.ZeroToInf))
				if (IsHerosStacksizeInBB)
					model.HerosInitialStacksizeInBBRange = HerosStacksizeRange.GetModel();
				else
					model.HerosInitialStacksizeInMRange = HerosStacksizeRange.GetModel();

		    model.EffInitialStackVsHeroInBB = Range.ZeroToInf; //обнуляем на случай выбора противоположного критерия
		    model.EffInitialStackVsHeroInM = Range.ZeroToInf;
			// Same reset-then-write pattern for the effective stack against hero.
			if (!EffStackVsHeroRange.GetModel().Equals(Range.ZeroToInf))
				if (IsEffStackVsHeroInBB)
					model.EffInitialStackVsHeroInBB = EffStackVsHeroRange.GetModel();
				else
					model.EffInitialStackVsHeroInM = EffStackVsHeroRange.GetModel();

		    model.EffInitialStacksizeInBBRange = Range.ZeroToInf;
		    model.EffInitialStacksizeInMRange = Range.ZeroToInf;
			// Same reset-then-write pattern for the initial effective stack, keyed on
			// IsInitialEffStacksizeInBB.
			if (!EffStacksizeRange.GetModel().Equals(Range.ZeroToInf))
			    if (IsInitialEffStacksizeInBB)
				    model.EffInitialStacksizeInBBRange = EffStacksizeRange.GetModel();
			    else
				    model.EffInitialStacksizeInMRange = EffStacksizeRange.GetModel();

		    model.EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf; //обнуляем на случай выбора противоположного критерия
		    model.EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;


			// Same reset-then-write pattern for the effective stack among the next players.
			if (!EffStackAmongNextPlayersRange.GetModel().Equals(Range.ZeroToInf))
				if (IsEffStackAmongNextPlayersInBB)
					model.EffInitialStackAmongNextPlayersInBB = EffStackAmongNextPlayersRange.GetModel();
				else
					model.EffInitialStackAmongNextPlayersInM = EffStackAmongNextPlayersRange.GetModel();


		    // Stored as it is together with its unit flag, even when the range is ZeroToInf, so
		    // the unit survives a reload.
		    model.EffStackOnFirstActionRange = EffStackOnFirstActionRange.GetModel();
			model.IsEffStackOnFirstActionInBB = IsEffStackOnFirstActionInBB;

			
			model.EffStackOnFirstActionAmongVpipedRange = EffStackOnFirstActionAmongVpipedRange.GetModel();
			model.IsEffStackOnFirstActionAmongVpipedInBB = IsEffStackOnFirstActionAmongVpipedInBB;
			
			model.Opportunities = OpportunitiesRange.GetModel();

			// The manual flag is true exactly when an id is present, which matches the non-zero
			// and manual checks SetModel makes before preselecting.
			model.OpportuniesFilterId = OpportunitiesFilterDialog.GetId();

		    model.IsOpportunityFilterIdSetManually = model.OpportuniesFilterId != 0;

		    // Room lists are rewritten only after the user changes the selection; otherwise the
		    // model keeps its existing include and exclude lists untouched.
		    if (RoomsDialog.WasSelectionChanged)
		    {
			    var rooms = RoomsDialog.GetModel();

			    // Selecting all rooms or none both clear the two lists, so an empty selection is
			    // stored the same way as all rooms.
			    if (rooms.Count == RoomsHelper.RoomsCount || rooms.Count == 0)
			    {
				    model.IncludingRooms = null;	
					model.ExcludingRooms = null;
				}
			    else if (rooms.Count < RoomsHelper.RoomsCount/2)
			    {
					// The include list is used while fewer than half the rooms are selected, using
					// integer division. With 10 rooms, 4 selected gives 4 < 5 and an include list
					// of 4. With 9 rooms the threshold is 4, so 4 selected goes to the exclude
					// branch.
					model.ExcludingRooms = null;
					model.IncludingRooms = rooms.ToList(); // копируем во избежании изменений из вне если хотим показать
				}
			    else
			    {
					model.IncludingRooms = null;
				    // Stores the complement of the selection against RoomsHelper.AllRooms.
				    model.ExcludingRooms = RoomsHelper.AllRooms.Except(rooms).ToList();
			    }
		    }


            model.PlayerPostedStraddle = PlayerPostedStraddle;
            model.HeroPostedStraddle = HeroPostedStraddle;
            model.HandHasStraddle = HandHasStraddle;

            model.PlayerNotPostedStraddle = PlayerNotPostedStraddle;
            model.HeroNotPostedStraddle = HeroNotPostedStraddle;
            model.HandHasNotStraddle = HandHasNotStraddle;


		    return model;
	    }

	    /// <summary>
	    /// Replacing the range through this setter raises PropertyChanged but does not attach
	    /// BaseRange_PropertyChanged; only SetModel subscribes the children. The same holds for the
	    /// other child view model properties below.
	    /// </summary>
	    public RangeViewModel PlayersInHandRange
	   {
			get { return _initialPlayersInHand; }
			set { _initialPlayersInHand = value; RaisePropertyChanged("PlayersInHandRange"); }
		}

        private RangeViewModel _initialPlayersInHand;

	    public RangeViewModel BigBlindRange
	    {
		    get { return _bbRange; }
		    set { _bbRange = value; RaisePropertyChanged("BigBlindRange"); }
	    }

        private RangeViewModel _bbRange;
	    public RangeViewModel AnteRange
	    {
		    get { return _anteRange; }
		    set { _anteRange = value; RaisePropertyChanged("AnteRange"); }
	    }

        private RangeViewModel _anteRange;
        public RangeViewModel StacksizeRange
        {
	        get { return _stacksizeRange; }
	        set { _stacksizeRange = value; RaisePropertyChanged("StacksizeRange");}
        }

        private RangeViewModel _stacksizeRange;
	    /// <summary>
	    /// Only the BB flag of this pair is read by GetModel, and setting one flag does not clear
	    /// the other.
	    /// </summary>
	    public bool IsStacksizeInM
	    {
		    get { return _isStacksizeInM; }
		    set { _isStacksizeInM = value; RaisePropertyChanged("IsStacksizeInM"); }
	    }

	    private bool _isStacksizeInM = false;

	    public bool IsStacksizeInBB
	    {
		    get { return _isStacksizeInBB; }
		    set { _isStacksizeInBB = value; RaisePropertyChanged("IsStacksizeInBB"); }
	    }

	    private bool _isStacksizeInBB = false;

	    public RangeViewModel EffStacksizeRange
	    {
		    get { return _effStackRange; }
		    set { _effStackRange = value; RaisePropertyChanged("EffStacksizeRange"); }
	    }
		private RangeViewModel _effStackRange;

		public bool IsInitialEffStacksizeInM
		{
			get { return _IsInitialEffStacksizeInM; }
			set { _IsInitialEffStacksizeInM = value; RaisePropertyChanged("IsInitialEffStacksizeInM"); }
		}

		private bool _IsInitialEffStacksizeInM;

		/// <summary>
		/// GetModel reads this flag to choose BB; when it is false, the effective stack is written
		/// as M.
		/// </summary>
		public bool IsInitialEffStacksizeInBB
		{
			get { return _IsInitialEffStacksizeInBB; }
			set { _IsInitialEffStacksizeInBB = value; RaisePropertyChanged("IsInitialEffStacksizeInBB"); }
		}

		private bool _IsInitialEffStacksizeInBB;

		public RangeViewModel HerosStacksizeRange
	    {
		    get { return _herosStacksizeRange; }
		    set { _herosStacksizeRange = value; RaisePropertyChanged("HerosStacksizeRange"); }
	    }

        private RangeViewModel _herosStacksizeRange;

	    /// <summary>
	    /// Read by GetModel to choose between the hero BB and M ranges.
	    /// </summary>
	    public bool IsHerosStacksizeInBB
	    {
		    get { return _IsHerosStacksizeInBB; }
		    set { _IsHerosStacksizeInBB = value; RaisePropertyChanged("IsHerosStacksizeInBB"); }
	    }

	    private bool _IsHerosStacksizeInBB;

	    public bool IsHerosStacksizeInM
	    {
		    get { return _isHerosStacksizeInM; }
		    set { _isHerosStacksizeInM = value; RaisePropertyChanged("IsHerosStacksizeInM"); }
	    }

	    private bool _isHerosStacksizeInM;

	    public RangeViewModel EffStackVsHeroRange
	    {
		    get { return _effStackVsHeroRange; }
		    set { _effStackVsHeroRange = value; RaisePropertyChanged("EffStackVsHeroRange"); }
	    }

        private RangeViewModel _effStackVsHeroRange;

        public RangeViewModel EffStackAmongNextPlayersRange
        {
	        get { return _effStackAmongNextPlayersRange; }
	        set { _effStackAmongNextPlayersRange = value; RaisePropertyChanged("EffStackAmongNextPlayersRange");}
        }

        private RangeViewModel _effStackAmongNextPlayersRange;
	    /// <summary>
	    /// Read by GetModel; when it is false, the next-players range is written as M.
	    /// </summary>
	    public bool IsEffStackAmongNextPlayersInBB
	    {
		    get { return _isEffStackAmongNextPlayersInBB; }
		    set { _isEffStackAmongNextPlayersInBB = value; RaisePropertyChanged("IsEffStackAmongNextPlayersInBB"); }
	    }

		private bool _isEffStackAmongNextPlayersInBB;

	    public bool IsEffStackAmongNextPlayersInM
	    {
		    get { return _isEffStackAmongNextPlayersInM; }
		    set { _isEffStackAmongNextPlayersInM = value; RaisePropertyChanged("IsEffStackAmongNextPlayersInM"); }
		}

	    private bool _isEffStackAmongNextPlayersInM;

	    /// <summary>
	    /// Read by GetModel; when it is false, the effective stack against hero is written as M.
	    /// </summary>
	    public bool IsEffStackVsHeroInBB
	    {
		    get { return _isEffStackVsHeroInBB; }
		    set { _isEffStackVsHeroInBB = value; RaisePropertyChanged("IsEffStackVsHeroInBB"); }
	    }
        private bool _isEffStackVsHeroInBB;

	    public bool IsEffStackVsHeroInM
	    {
		    get { return _isEffStackVsHeroInM; }
		    set { _isEffStackVsHeroInM = value; RaisePropertyChanged("IsEffStackVsHeroInM"); }
	    }

	    private bool _isEffStackVsHeroInM;
        public RangeViewModel HandsRange
        {
	        get { return _handsInRange; }
	        set { _handsInRange = value; RaisePropertyChanged("HandsRange");}
        }

        private RangeViewModel _handsInRange;


	    public bool ConsiderStacksizeInTheEndOfLastHand
	    {
		    get { return _considerStacksizeInTheEndOfLastHand; }
		    set { _considerStacksizeInTheEndOfLastHand = value; RaisePropertyChanged("ConsiderStacksizeInTheEndOfLastHand"); }
	    }
        private bool _considerStacksizeInTheEndOfLastHand;

	    /// <summary>
	    /// Watched by BaseRange_PropertyChanged once SetModel has subscribed it, so a change to the
	    /// position selection raises Changed.
	    /// </summary>
	    public PositionsDialogViewModel PlayersPositions
	    {
		    get { return _playersPositions; }
		    set { _playersPositions = value; RaisePropertyChanged("PlayersPositions"); }
	    }
		private PositionsDialogViewModel _playersPositions;

	    public PositionsDialogViewModel HerosPositions
		{
			get { return _herosPositions; }
			set { _herosPositions = value; RaisePropertyChanged("HerosPositions");}
		}
		private PositionsDialogViewModel _herosPositions;

        public ListViewModel<Filter, MultiEntityViewModel<Filter>> IncludingFilters
	    {
		    get { return _includingFilters; }
		    set { _includingFilters = value; RaisePropertyChanged("IncludingFilters");}
	    }
        private ListViewModel<Filter, MultiEntityViewModel<Filter>> _includingFilters;
		
		public ListViewModel<Filter, MultiEntityViewModel<Filter>> ExcludingFilters
		{
			get { return _excludingFilters; }
			set { _excludingFilters = value; RaisePropertyChanged("ExcludingFilters"); }
		}
        private ListViewModel<Filter, MultiEntityViewModel<Filter>> _excludingFilters;


		/// <summary>
		/// Copied to and from the model's IsIncludingFiltersOR without any other logic here.
		/// </summary>
		public bool IsIncludingFiltersOr
		{
			get { return _isIncludingFiltersOR;}
			set { _isIncludingFiltersOR = value; RaisePropertyChanged("IsIncludingFiltersOr");}
		}
        private bool _isIncludingFiltersOR;

		public bool IsExcludingFiltersOr
		{
			get { return _isExcludingFiltersOR; }
			set { _isExcludingFiltersOR = value; RaisePropertyChanged("IsExcludingFiltersOr"); }
		}
        private bool _isExcludingFiltersOR;

		/// <summary>
		/// Updates the derived don't-matter flag before raising its own change, so listeners of
		/// this property already see the updated derived value.
		/// </summary>
		public bool IsInPositionToHeroOnPostflop
        {
	        get { return _isInPositionToHeroOnPostflop; }
	        set
	        {
				_isInPositionToHeroOnPostflop = value;
				UpdatePositionsPostflopDoesntMatter();
				RaisePropertyChanged("IsInPositionToHeroOnPostflop");
			}
        }

        private bool _isInPositionToHeroOnPostflop;

	    public bool IsOutOfPositionToHeroOnPostflop
	    {
		    get { return _isOutOfPositionToHeroOnPostflop; }
		    set
		    {
			    _isOutOfPositionToHeroOnPostflop = value;
			    UpdatePositionsPostflopDoesntMatter();
			    RaisePropertyChanged("IsOutOfPositionToHeroOnPostflop");
		    }
	    }

		private bool _isOutOfPositionToHeroOnPostflop;

	    /// <summary>
	    /// True exactly when neither the in-position nor the out-of-position postflop flag is set.
	    /// It is kept in sync by UpdatePositionsPostflopDoesntMatter, and assigning it directly
	    /// does not change the two flags.
	    /// </summary>
	    public bool IsPositionPostlopDoesntMatter
	    {
		    get { return _isPositionPostlopDoesntMatter; }
		    set { _isPositionPostlopDoesntMatter = value; RaisePropertyChanged("IsPositionPostlopDoesntMatter"); }
	    }

        private bool _isPositionPostlopDoesntMatter;

		/// <summary>
		/// Like its postflop counterpart, this setter recomputes IsActsOnPreflopDoesntMatter before
		/// raising.
		/// </summary>
		public bool IsActsOnPreflopBeforeHero
		{
			get { return _isActsOnPreflopBeforeHero; }
			set
			{
				_isActsOnPreflopBeforeHero = value;
				UpdateIsPositionPreflopDoesntMatter();
				RaisePropertyChanged("IsActsOnPreflopBeforeHero");
			}
		}

		public bool IsActsOnPreflopAfterHero
		{
			get { return _isActsOnPreflopAfterHero; }
			set
			{
				_isActsOnPreflopAfterHero = value;
				UpdateIsPositionPreflopDoesntMatter();
				RaisePropertyChanged("IsActsOnPreflopAfterHero");
			}
		}

		private bool _isActsOnPreflopAfterHero;
	    private bool _isActsOnPreflopBeforeHero;
	    /// <summary>
	    /// True when neither preflop flag is set; it is not written to the model.
	    /// </summary>
	    public bool IsActsOnPreflopDoesntMatter
	    {
		    get { return _isActsOnPreflopDoesntMatter; }
		    set { _isActsOnPreflopDoesntMatter = value; RaisePropertyChanged("IsActsOnPreflopDoesntMatter"); }
	    }

        private bool _isActsOnPreflopDoesntMatter;

		public bool IsReg
        {
	        get { return _isReg;}
	        set { _isReg = value; RaisePropertyChanged("IsReg");}
        }

        private bool _isReg;

	    public bool IsFish
	    {
		    get { return _isFish; }
		    set { _isFish = value; RaisePropertyChanged("IsFish");}
	    }
        private bool _isFish;

	    public bool IsZoom
	    {
		    get { return _isZoom; }
		    set { _isZoom = value; RaisePropertyChanged("IsZoom");}
	    }

        private bool _isZoom;

	    public bool IsNotPacific
	    {
		    get { return _isNotPacific; }
		    set { _isNotPacific = value; RaisePropertyChanged("IsNotPacific");}
	    }
	    private bool _isNotPacific;

	    public RangeViewModel ChipsumRange
	    {
		    get { return _chipsumModel; }
		    set { _chipsumModel = value; RaisePropertyChanged("ChipsumRange");}
	    }
        private RangeViewModel _chipsumModel;

	    /// <summary>
	    /// Each street setter raises its own change first and then recomputes IsAllStreetsSelected.
	    /// </summary>
	    public bool ShowOnPreflop
	    {
		    get { return _showOnPreflop; }
		    set
		    {
			    _showOnPreflop = value;
			    RaisePropertyChanged("ShowOnPreflop");
			    UpdateIsAllStreetsSelected();
		    }
	    }
        /// <summary>
        /// Backing field for ShowOnFlop, declared ahead of that property; ShowOnPreflop's field
        /// follows it.
        /// </summary>
        private bool _showOnFlop;

	    public bool ShowOnFlop
	    {
		    get { return _showOnFlop;}
		    set
		    {
			    _showOnFlop = value;
			    RaisePropertyChanged("ShowOnFlop");
			    UpdateIsAllStreetsSelected();
		    }
	    }
        private bool _showOnPreflop;

        public bool ShowOnTurn
	    {
		    get { return _showOnTurn;}
		    set
		    {
			    _showOnTurn = value;
			    RaisePropertyChanged("ShowOnTurn");
			    UpdateIsAllStreetsSelected();
		    }
	    }
        private bool _showOnTurn;

	    public bool ShowOnRiver
	    {
		    get { return _showOnRiver; }
		    set
		    {
			    _showOnRiver = value;
			    RaisePropertyChanged("ShowOnRiver");
			    UpdateIsAllStreetsSelected();
		    }
		}

		private bool _showOnRiver;

        public RangeViewModel PlayersLeftInHandRange
	    {
		    get { return _playersLeftInHandRange; }
		    set { _playersLeftInHandRange = value; RaisePropertyChanged("PlayersLeftInHandRange");}
        }
        private RangeViewModel _playersLeftInHandRange;

        public bool HideIfPlayerFolded
	    {
		    get { return _hideIfPlayerFolded; }
		    set { _hideIfPlayerFolded = value; RaisePropertyChanged("HideIfPlayerFolded"); }
	    }
        private bool _hideIfPlayerFolded;

	    public RangeViewModel EffStackOnFirstActionRange
	    {
			get { return _effStackOnFirstActionRange; }
		    set { _effStackOnFirstActionRange = value; RaisePropertyChanged("EffStackOnFirstActionRange"); }
	    }

	    private RangeViewModel _effStackOnFirstActionRange;

	    /// <summary>
	    /// This is the flag GetModel stores. The M counterpart is only set in SetModel as its
	    /// complement, and the two are not linked afterwards.
	    /// </summary>
	    public bool IsEffStackOnFirstActionInBB
	    {
		    get {return _isEffStackOnFirstActionInBB;}
		    set {
				_isEffStackOnFirstActionInBB = value; RaisePropertyChanged("IsEffStackOnFirstActionInBB");
		    }
	    }
	    private bool _isEffStackOnFirstActionInBB;

	    public bool IsEffStackOnFirstActionInM
	    {
		    get { return _isEffStackOnFirstActionInM; }
		    set { _isEffStackOnFirstActionInM = value; RaisePropertyChanged("IsEffStackOnFirstActionInM"); }
	    }
	    private bool _isEffStackOnFirstActionInM;
	    public RangeViewModel EffStackOnFirstActionAmongVpipedRange
	    {
		    get { return _effStackOnFirstActionAmongVpipedRange; }
		    set { _effStackOnFirstActionAmongVpipedRange = value; RaisePropertyChanged("EffStackOnFirstActionAmongVpipedRange"); }
	    }
	    private RangeViewModel _effStackOnFirstActionAmongVpipedRange;

	    /// <summary>
	    /// Persisted by GetModel; the M flag below is set only in SetModel, as its complement.
	    /// </summary>
	    public bool IsEffStackOnFirstActionAmongVpipedInBB
	    {
		    get { return _isEffStackOnFirstActionAmongVpipedInBB; }
		    set { _isEffStackOnFirstActionAmongVpipedInBB = value; RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInBB");}
	    }
        private bool _isEffStackOnFirstActionAmongVpipedInBB;

	    public bool IsEffStackOnFirstActionAmongVpipedInM
	    {
		    get { return _isEffStackOnFirstActionAmongVpipedInM; }
		    set { _isEffStackOnFirstActionAmongVpipedInM = value; RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInM");}
	    }
        private bool _isEffStackOnFirstActionAmongVpipedInM;

	    public bool IsPlayerDidOpenRaise
	    {
		    get { return _isPlayerDidOpenRaise; }
		    set { _isPlayerDidOpenRaise = value; RaisePropertyChanged("IsPlayerDidOpenRaise");}
	    }
        private bool _isPlayerDidOpenRaise;

	    public bool IsPlayerDid3bet
	    {
		    get { return _isPlayerDid3bet; }
		    set { _isPlayerDid3bet = value; RaisePropertyChanged("IsPlayerDid3bet");}
	    }
        private bool _isPlayerDid3bet;

	    public bool IsPlayerDidCall3bet
	    {
		    get { return _isPlayerDidCall3bet; }
		    set { _isPlayerDidCall3bet = value; RaisePropertyChanged("IsPlayerDidCall3bet"); }
	    }

        private bool _isPlayerDidCall3bet;

	    public bool IsPlayerDidCallOpenRaise
	    {
		    get { return _isPlayerDidCallOpenRaise; }
		    set { _isPlayerDidCallOpenRaise = value; RaisePropertyChanged("IsPlayerDidCallOpenRaise");}
	    }
        private bool _isPlayerDidCallOpenRaise;

	    public bool IsHuOnFlop
	    {
		    get { return _isHuOnFlop; }
		    set { _isHuOnFlop = value; RaisePropertyChanged("IsHuOnFlop");}
	    }
        private bool _isHuOnFlop;

	    /// <summary>
	    /// Derived from the four Show flags. Setting it directly does not change any street.
	    /// </summary>
	    public bool IsAllStreetsSelected
	    {
		    get { return _isAllStreetsSelected;}
		    set { _isAllStreetsSelected = value; RaisePropertyChanged("IsAllStreetsSelected");}
	    }

        private bool _isAllStreetsSelected;

	    public bool IsIgnored
	    {
		    get { return _isIgnored; }
		    set { _isIgnored = value; RaisePropertyChanged("IsIgnored"); }
	    }
        private bool _isIgnored;

	    public RangeViewModel OpportunitiesRange
	    {
		    get { return _opportunities; }
		    set { _opportunities = value; RaisePropertyChanged("OpportunitiesRange");}
	    }

        private RangeViewModel _opportunities;

       

	    /// <summary>
	    /// Subscribed to Changed in SetModel; GetModel reads its id, where 0 means no filter.
	    /// </summary>
	    public SelectableMultiEntityViewModel<Filter> OpportunitiesFilterDialog
	    {
		    get { return _opportunitiesFilterDialog; }
		    set { _opportunitiesFilterDialog = value; RaisePropertyChanged("OpportunitiesFilterDialog");}
	    }

        private SelectableMultiEntityViewModel<Filter> _opportunitiesFilterDialog;

        /// <summary>
        /// Unlike most children, it has no Changed handler; GetModel consults its
        /// WasSelectionChanged flag.
        /// </summary>
        public RoomsDialogViewModel RoomsDialog
        {
	        get { return _roomsDialog; }
	        set { _roomsDialog = value; RaisePropertyChanged("RoomsDialog");}
        }

        private RoomsDialogViewModel _roomsDialog;
	    /// <summary>
	    /// Each straddle flag is a plain pass-through to the model property of the same name.
	    /// </summary>
	    public bool PlayerPostedStraddle
	    {
		    get { return _playerPostedStraddle;}
		    set
		    {
			    _playerPostedStraddle = value;
			    RaisePropertyChanged("PlayerPostedStraddle");
		    }
	    }
	    private bool _playerPostedStraddle;
	    public bool HeroPostedStraddle
	    {
		    get { return _heroPostedStraddle; }
		    set
		    {
			    _heroPostedStraddle = value;
			    RaisePropertyChanged("HeroPostedStraddle");
		    }
	    }
	    private bool _heroPostedStraddle;

        public bool HandHasStraddle
	    {
		    get { return _handHasStraddle; }
		    set
		    {
			    _handHasStraddle = value;
			    RaisePropertyChanged("HandHasStraddle");
		    }
        }
	    private bool _handHasStraddle;
	    public bool PlayerNotPostedStraddle
	    {
		    get { return _playerNotPostedStraddle;}
		    set
		    {
			    _playerNotPostedStraddle = value;
			    RaisePropertyChanged("PlayerNotPostedStraddle");
		    }
        }
	    private bool _playerNotPostedStraddle;

	    public bool HeroNotPostedStraddle
	    {
		    get { return _heroNotPostedStraddle; }
		    set
		    {
			    _heroNotPostedStraddle = value;
			    RaisePropertyChanged("HeroNotPostedStraddle");
		    }
        }
	    private bool _heroNotPostedStraddle;

	    public bool HandHasNotStraddle
	    {
		    get { return _handHasNotStraddle; }
		    set
		    {
			    _handHasNotStraddle = value;
			    RaisePropertyChanged("HandHasNotStraddle");
		    }
        }
        private bool _handHasNotStraddle;

	    /// <summary>
	    /// Assigns only when the value differs, avoiding redundant notifications. For example, all
	    /// four streets true yields true, and then unchecking the river flips it back to false.
	    /// </summary>
	    private void UpdateIsAllStreetsSelected()
	    {
		    var newIsAllStreetsSelectedProp = ShowOnFlop && ShowOnPreflop && ShowOnTurn && ShowOnRiver;

		    if (IsAllStreetsSelected != newIsAllStreetsSelectedProp)
			    IsAllStreetsSelected = newIsAllStreetsSelectedProp;
	    }

	    /// <summary>
	    /// Ignores the sender and the property name; any notification from a subscribed child
	    /// becomes one Changed event.
	    /// </summary>
	    private void BaseRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
			Changed();
	    }

		/// <summary>
		/// Flips the flag only when it differs from the target, which amounts to assigning the
		/// target. For example, with in and out both false the target is true, so a false flag is
		/// flipped to true.
		/// </summary>
		private void UpdatePositionsPostflopDoesntMatter()
		{
			if (IsPositionPostlopDoesntMatter != (!IsInPositionToHeroOnPostflop && !IsOutOfPositionToHeroOnPostflop))
				IsPositionPostlopDoesntMatter = !IsPositionPostlopDoesntMatter;
		}

		/// <summary>
		/// Same flip-if-different rule for the preflop before/after flags.
		/// </summary>
		private void UpdateIsPositionPreflopDoesntMatter()
		{
			if (IsActsOnPreflopDoesntMatter != (!IsActsOnPreflopAfterHero && !IsActsOnPreflopBeforeHero))
				IsActsOnPreflopDoesntMatter = !IsActsOnPreflopDoesntMatter;
		}

		private void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Changed();
		}

		/// <summary>
		/// Handler for the including-filters collection.
		/// </summary>
		private void Items_CollectionChanged1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Changed();
		}

		/// <summary>
		/// Handler for the excluding-filters collection.
		/// </summary>
		private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Changed();
		}

	}
}
