/*
 * Presents one action of a filter as an editable view-model. SetModel unpacks an ActionInFilter's
 * parameter dictionary into checkbox flags and RangeViewModel instances, and GetModel packs them
 * back into that dictionary. Keys are written only for ticked checkboxes and for range bounds that
 * differ from their defaults. On reading, a missing key yields an unticked box or a default bound,
 * so the two methods mirror each other. Edits to positions, stat ranges and every range built by
 * ConstructRange call UpdateIsDefault, which rebuilds a model and refreshes IsDefault, while a
 * private flag holds that back during SetModel.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Selection changes are broadcast through Workflow.EventAggregator, so other views can react
	/// to which action is active without holding a reference to this object.
	/// </summary>
	public class ActionInFilterViewModel : ViewModelBase<ActionInFilter>, ISelectable
	{
		/// <summary>
		/// True only while SetModel is running. UpdateIsDefault returns early while it is set, so
		/// change notifications raised during assignment never evaluate a half-filled view-model.
		/// </summary>
		private bool _isAssigningModel = false;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilterViewModel(ActionInFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		#region Public properties

		/// <summary>
		/// Derived from the model's action type together with IsPlayersAction in SetModel. Like
		/// IsHerosAction and AvailablePlayerIds, its setter raises no PropertyChanged.
		/// </summary>
		private FilterActionTypes filterActionType;
		public FilterActionTypes FilterActionType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return filterActionType; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { filterActionType = value; }
		}

		private bool isHerosAction;
		public bool IsHerosAction
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isHerosAction; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { isHerosAction = value; }
		}

		/// <summary>
		/// Selection state used by the filter editor; the setter both notifies bindings and
		/// publishes a selection event.
		/// </summary>
		private bool isSelected;
		public bool IsSelected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isSelected;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Captured before the assignment so the events below fire only on a real
				// transition. Setting true twice publishes ActionInFilterSelected once, although
				// PropertyChanged is raised on every set.
				bool selectionChanged = isSelected != value;
				isSelected = value;
				RaisePropertyChanged("IsSelected");

				// Exactly one of the two events is published per actual change: Selected on false
				// to true, Unselected on true to false, each carrying this instance.
				if (selectionChanged && value)
					Workflow.EventAggregator.GetEvent<ActionInFilterSelected>().Publish(this);

				if (selectionChanged && (!value))
					Workflow.EventAggregator.GetEvent<ActionInFilterUnselected>().Publish(this);
			}
		}

		/// <summary>
		/// Mirrors whether the model built from the current state reports IsDefault(). It is
		/// written by UpdateIsDefault and only when the value changes.
		/// </summary>
		private bool isDefault;
		public bool IsDefault
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isDefault; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isDefault = value;
				RaisePropertyChanged("IsDefault");
			}
		}

		/// <summary>
		/// Wraps the model's positions. SetModel subscribes to its PropertyChanged so that edits
		/// there refresh IsDefault.
		/// </summary>
		private PositionsDialogViewModel positions;
		public PositionsDialogViewModel Positions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return positions; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				positions = value;
				RaisePropertyChanged("Positions");
			}
		}

		private bool isStatRangesAppliedToLeftVillains;
		public bool IsStatRangesAppliedToLeftVillains
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isStatRangesAppliedToLeftVillains; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isStatRangesAppliedToLeftVillains = value;
				RaisePropertyChanged("IsStatRangesAppliedToLeftVillains");
			}
		}

		/// <summary>
		/// Each FilterStatRange is wrapped by a FilterStatRangeViewModel through the factory passed
		/// in SetModel. Adding or removing items triggers StatRangesChangedHandler.
		/// </summary>
		private ListViewModel<FilterStatRange, FilterStatRangeViewModel> statRanges;
		public ListViewModel<FilterStatRange, FilterStatRangeViewModel> StatRanges
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return statRanges; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				statRanges = value;
				RaisePropertyChanged("StatRanges");
			}
		}

		private bool isFirstNonFoldActionOnStreet;
		public bool IsFirstNonFoldActionOnStreet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isFirstNonFoldActionOnStreet; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isFirstNonFoldActionOnStreet = value;
				RaisePropertyChanged("IsFirstNonFoldActionOnStreet");
			}
		}

		private bool isLastNonFoldActionOnStreet;
		public bool IsLastNonFoldActionOnStreet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isLastNonFoldActionOnStreet; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isLastNonFoldActionOnStreet = value;
				RaisePropertyChanged("IsLastNonFoldActionOnStreet");
			}
		}

		private bool isFirstPlayersActionOnStreet;
		public bool IsFirstPlayersActionOnStreet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isFirstPlayersActionOnStreet; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isFirstPlayersActionOnStreet = value;
				RaisePropertyChanged("IsFirstPlayersActionOnStreet");
			}
		}

		private bool isLastPlayersActionOnStreet;
		public bool IsLastPlayersActionOnStreet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isLastPlayersActionOnStreet; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isLastPlayersActionOnStreet = value;
				RaisePropertyChanged("IsLastPlayersActionOnStreet");
			}
		}

		private bool isInPositionToEveryone;
		public bool IsInPositionToEveryone
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isInPositionToEveryone; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isInPositionToEveryone = value;
				RaisePropertyChanged("IsInPositionToEveryone");
			}
		}

		private bool isOutOfPositionToEveryone;
		public bool IsOutOfPositionToEveryone
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isOutOfPositionToEveryone; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isOutOfPositionToEveryone = value;
				RaisePropertyChanged("IsOutOfPositionToEveryone");
			}
		}

		/// <summary>
		/// The InBB and InM flags of each stack or bet measure are set by SetModel as complements.
		/// The one that is true decides which pair of parameter keys the shared range is read from
		/// and written to.
		/// </summary>
		private bool isStacksizeInBB;
		public bool IsStacksizeInBB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isStacksizeInBB; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isStacksizeInBB = value;
				RaisePropertyChanged("IsStacksizeInBB");
			}
		}

		private bool isStacksizeInM;
		public bool IsStacksizeInM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isStacksizeInM; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isStacksizeInM = value;
				RaisePropertyChanged("IsStacksizeInM");
			}
		}

		/// <summary>
		/// A single range serves both units; its numbers are interpreted in BB or M depending on
		/// IsStacksizeInBB and IsStacksizeInM.
		/// </summary>
		private RangeViewModel stacksizeRange;
		public RangeViewModel StacksizeRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return stacksizeRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				stacksizeRange = value;
				RaisePropertyChanged("StacksizeRange");
			}
		}

		private RangeViewModel stacksizeToInitialPotRange;
		public RangeViewModel StacksizeToInitialPotRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return stacksizeToInitialPotRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				stacksizeToInitialPotRange = value;
				RaisePropertyChanged("StacksizeToInitialPotRange");
			}
		}

		private bool isEffStacksizeInBB;
		public bool IsEffStacksizeInBB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isEffStacksizeInBB; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isEffStacksizeInBB = value;
				RaisePropertyChanged("IsEffStacksizeInBB");
			}
		}

		private bool isEffStacksizeInM;
		public bool IsEffStacksizeInM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isEffStacksizeInM; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isEffStacksizeInM = value;
				RaisePropertyChanged("IsEffStacksizeInM");
			}
		}

		private RangeViewModel effStacksizeRange;
		public RangeViewModel EffStacksizeRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return effStacksizeRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				effStacksizeRange = value;
				RaisePropertyChanged("EffStacksizeRange");
			}
		}

		private bool isEffStacksizeAmongVpipedInBB;
		public bool IsEffStacksizeAmongVpipedInBB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isEffStacksizeAmongVpipedInBB; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isEffStacksizeAmongVpipedInBB = value;
				RaisePropertyChanged("IsEffStacksizeAmongVpipedInBB");
			}
		}

		private bool isEffStacksizeAmongVpipedInM;
		public bool IsEffStacksizeAmongVpipedInM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isEffStacksizeAmongVpipedInM; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isEffStacksizeAmongVpipedInM = value;
				RaisePropertyChanged("IsEffStacksizeAmongVpipedInM");
			}
		}

		private RangeViewModel effStacksizeAmonthVpipedRange;
		public RangeViewModel EffStacksizeAmonthVpipedRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return effStacksizeAmonthVpipedRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				effStacksizeAmonthVpipedRange = value;
				RaisePropertyChanged("EffStacksizeAmonthVpipedRange");
			}
		}

		private RangeViewModel effStacksizeToPotRange;
		public RangeViewModel EffStacksizeToPotRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return effStacksizeToPotRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				effStacksizeToPotRange = value;
				RaisePropertyChanged("EffStacksizeToPotRange");
			}
		}

		private RangeViewModel effStacksizeToPrevVillActionRange;
		public RangeViewModel EffStacksizeToPrevVillActionRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return effStacksizeToPrevVillActionRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				effStacksizeToPrevVillActionRange = value;
				RaisePropertyChanged("EffStacksizeToPrevVillActionRange");
			}
		}

		private RangeViewModel effStacksizeToInitialPotRange;
		public RangeViewModel EffStacksizeToInitialPotRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return effStacksizeToInitialPotRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				effStacksizeToInitialPotRange = value;
				RaisePropertyChanged("EffStacksizeToInitialPotRange");
			}
		}

		private bool isBetSizeInBB;
		public bool IsBetSizeInBB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isBetSizeInBB; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isBetSizeInBB = value;
				RaisePropertyChanged("IsBetSizeInBB");
			}
		}

		private bool isBetSizeInM;
		public bool IsBetSizeInM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isBetSizeInM; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isBetSizeInM = value;
				RaisePropertyChanged("IsBetSizeInM");
			}
		}

		private RangeViewModel betSizeRange;
		public RangeViewModel BetSizeRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return betSizeRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				betSizeRange = value;
				RaisePropertyChanged("BetSizeRange");
			}
		}

		private RangeViewModel betSizeToPotRange;
		public RangeViewModel BetSizeToPotRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return betSizeToPotRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				betSizeToPotRange = value;
				RaisePropertyChanged("BetSizeToPotRange");
			}
		}

		private RangeViewModel betSizeToInitialPotOnStreetRange;
		public RangeViewModel BetSizeToInitialPotOnStreetRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return betSizeToInitialPotOnStreetRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				betSizeToInitialPotOnStreetRange = value;
				RaisePropertyChanged("BetSizeToInitialPotOnStreetRange");
			}
		}

		private RangeViewModel betSizeToPrevVillActionRange;
		public RangeViewModel BetSizeToPrevVillActionRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return betSizeToPrevVillActionRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				betSizeToPrevVillActionRange = value;
				RaisePropertyChanged("BetSizeToPrevVillActionRange");
			}
		}

		private RangeViewModel betSizeToEffStackRange;
		public RangeViewModel BetSizeToEffStackRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return betSizeToEffStackRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				betSizeToEffStackRange = value;
				RaisePropertyChanged("BetSizeToEffStackRange");
			}
		}

		/// <summary>
		/// OnlyAllin and ExcludeAllIn are independent checkboxes here, and each is stored as its
		/// own key.
		/// </summary>
		private bool excludeAllIn;
		public bool ExcludeAllIn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return excludeAllIn; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				excludeAllIn = value;
				RaisePropertyChanged("ExcludeAllIn");
			}
		}

		private bool onlyAllin;
		public bool OnlyAllin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return onlyAllin; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				onlyAllin = value;
				RaisePropertyChanged("OnlyAllin");
			}
		}

		/// <summary>
		/// IsHero, IsNotHero and IsHeroInHand each map to their own presence-only key in the
		/// model's parameters.
		/// </summary>
		private bool isHero;
		public bool IsHero
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isHero; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isHero = value;
				RaisePropertyChanged("IsHero");
			}
		}

		private bool isNotHero;
		public bool IsNotHero
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isNotHero; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isNotHero = value;
				RaisePropertyChanged("IsNotHero");
			}
		}

		private bool isHeroInHand;
		public bool IsHeroInHand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isHeroInHand; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isHeroInHand = value;
				RaisePropertyChanged("IsHeroInHand");
			}
		}

		private bool isReg;
		public bool IsReg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isReg; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isReg = value;
				RaisePropertyChanged("IsReg");
			}
		}

		private bool isFish;
		public bool IsFish
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isFish; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isFish = value;
				RaisePropertyChanged("IsFish");
			}
		}

		private bool isFishOrAtLeastOneRegLeft;
		public bool IsFishOrAtLeastOneRegLeft
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isFishOrAtLeastOneRegLeft; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isFishOrAtLeastOneRegLeft = value;
				RaisePropertyChanged("IsFishOrAtLeastOneRegLeft");
			}
		}

        private RangeViewModel potBeforeActionRange;
		public RangeViewModel PotBeforeActionRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return potBeforeActionRange; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				potBeforeActionRange = value;
				RaisePropertyChanged("PotBeforeActionRange");
			}
		}

		private int playerId;
		public int PlayerId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return playerId; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				playerId = value;
				RaisePropertyChanged("PlayerId");
			}
		}

		private bool isFirstRaiseOnStreet;
		public bool IsFirstRaiseOnStreet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isFirstRaiseOnStreet; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isFirstRaiseOnStreet = value;
				RaisePropertyChanged("IsFirstRaiseOnStreet");
			}
		}

		private bool isInPositionToPlayersVpiped;
		public bool IsInPositionToPlayersVpiped
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isInPositionToPlayersVpiped;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isInPositionToPlayersVpiped = value;
				RaisePropertyChanged("IsInPositionToPlayersVpiped");
			}
		}


		private bool isOutOfPositionToPlayersVpiped;
		public bool IsOutOfPositionToPlayersVpiped
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isOutOfPositionToPlayersVpiped; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isOutOfPositionToPlayersVpiped = value;
				RaisePropertyChanged("IsOutOfPositionToPlayersVpiped");
			}
		}

		/// <summary>
		/// Filled by SetModel with the six ids 0 through 5.
		/// </summary>
		private List<int> availablePlayerIds;
		public List<int> AvailablePlayerIds
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return availablePlayerIds; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { availablePlayerIds = value; }
		}

		/// <summary>
		/// Built with a default of 2 to 10 and right infinity disabled, so an untouched range
		/// stores no key.
		/// </summary>
		private RangeViewModel playersLeftInHand;
		public RangeViewModel PlayersLeftInHand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return playersLeftInHand; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				playersLeftInHand = value;
				RaisePropertyChanged("PlayersLeftInHand");
			}
		}

		/// <summary>
		/// Straddle and limp each come as a positive and a negative checkbox. On loading, the
		/// negative one is read only when the positive key is absent.
		/// </summary>
		private bool postedStraddle;
		public bool PostedStraddle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return postedStraddle; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				postedStraddle = value;
				RaisePropertyChanged("PostedStraddle");
			}
		}

		private bool notPostedStraddle;
		public bool NotPostedStraddle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return notPostedStraddle; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				notPostedStraddle = value;
				RaisePropertyChanged("NotPostedStraddle");
			}
		}

		private bool isLimp;
		public bool IsLimp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isLimp; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isLimp = value;
				RaisePropertyChanged("IsLimp");
			}
		}

		private bool isNotLimp;
		public bool IsNotLimp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isNotLimp; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isNotLimp = value;
				RaisePropertyChanged("IsNotLimp");
			}
		}

		/// <summary>
		/// Not stored back by GetModel; it is recomputed from the model's action type each time
		/// SetModel runs.
		/// </summary>
		private bool isCall;
		public bool IsCall
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isCall; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isCall = value;
				RaisePropertyChanged("IsCall");
			}
		}

		#endregion // Public properties

		#region Public methods
			
		#region SetModel/GetModel methods

		/// <summary>
		/// Replaces every property from the model. Ranges are built with ConstructRange so that
		/// missing keys fall back to defaults, and handlers are attached so that later edits
		/// refresh IsDefault. UpdateIsDefault runs once at the end, after the guard is lowered.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(ActionInFilter model)
		{
			// Raised first because the property setters and handler subscriptions below can raise
			// notifications before all fields are in place.
			_isAssigningModel = true;
			// The editor's action type combines the model's type with whether it is the player's
			// action. GetModel maps it back with GetActionType.
			FilterActionType = FilterActionTypesHelper.GetType(model.Type, model.IsPlayersAction);
			IsHerosAction = model.IsPlayersAction;
			// A fresh PositionsDialogViewModel is created on each call. Its PropertyChanged is
			// wired to PositionsChangedHandler right after construction.
			Positions = new PositionsDialogViewModel(model.Positions);
			Positions.PropertyChanged += PositionsChangedHandler;
			// The factory wraps each stat range with setModel true and no parent.
			StatRanges = new ListViewModel<FilterStatRange, FilterStatRangeViewModel>(model.StatRanges, null, x => new FilterStatRangeViewModel(x, true, null));
			IsStatRangesAppliedToLeftVillains = model.IsStatRangesAppliedToLeftVillains;
			PlayerId = model.PlayerId;
			AvailablePlayerIds = new List<int> { 0, 1, 2, 3, 4, 5 };

			// Checkbox flags are read by key presence alone. The stored value is not inspected,
			// matching SetCheckbox, which always writes 1.
			IsFirstNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstNonFoldActionOnStreet);
			IsLastNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastNonFoldActionOnStreet);
			IsFirstRaiseOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstRaiseOnStreet);
			IsInPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsInPositionToEveryone);
			IsOutOfPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionToEveryone);
			IsInPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsInPositionPostflopToAllVpiped);
			IsOutOfPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionPostflopToAllVpiped);

			IsFirstPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstPlayersActionOnStreet);
			IsLastPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastPlayersActionOnStreet);
			// The unit is M when either M bound key exists; otherwise it is BB. A range left at
			// its defaults writes no keys in GetModel, so on reload its unit reads as BB.
			IsBetSizeInM = model.Pars.ContainsKey(ActionParameters.AmountInMLeft) || model.Pars.ContainsKey(ActionParameters.AmountInMRight);
			IsBetSizeInBB = !IsBetSizeInM;
			PostedStraddle = model.Pars.ContainsKey(ActionParameters.PostedStraddle);
			// If both PostedStraddle and NotPostedStraddle keys exist, only PostedStraddle is
			// taken from the model and NotPostedStraddle is not assigned.
			if (!PostedStraddle)
				NotPostedStraddle = model.Pars.ContainsKey(ActionParameters.NotPostedStraddle);
			IsLimp = model.Pars.ContainsKey(ActionParameters.IsLimp);
			// Same rule as the straddle pair: a present IsLimp key stops IsNotLimp from being
			// read.
			if (!IsLimp)
				IsNotLimp = model.Pars.ContainsKey(ActionParameters.IsNotLimp);

			#region Get ranges
			// Reads the bet size from whichever key pair matches the unit chosen above, so only
			// one pair is ever loaded into BetSizeRange.
			if (IsBetSizeInBB)
				BetSizeRange = ConstructRange(model, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			else
				BetSizeRange = ConstructRange(model, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			
			BetSizeToPotRange = ConstructRange(model, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
			BetSizeToInitialPotOnStreetRange = ConstructRange(model, ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			// This ratio range defaults to 0 to 1 instead of zero to infinity. For example, a
			// model with only the right key at 0.5 yields the range 0 to 0.5.
			BetSizeToEffStackRange = ConstructRange(model, ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight, new Range(0, 1));
			// Set after ConstructRange has attached UpdateIsDefaultHandler; any notification it
			// raises is ignored because the assignment guard is still up.
			BetSizeToEffStackRange.IsRightInfinityPossible = false;
			BetSizeToPrevVillActionRange = ConstructRange(model, ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);

			IsHero = model.Pars.ContainsKey(ActionParameters.IsHeroByNickname);
			PotBeforeActionRange = ConstructRange(model, ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

			StacksizeToInitialPotRange = ConstructRange(model, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
			// Stack size, effective stack and effective stack among VPIP players each pick BB or M
			// by the same key-presence rule as the bet size.
			IsStacksizeInM = model.Pars.ContainsKey(ActionParameters.StacksizeInMLeft) || model.Pars.ContainsKey(ActionParameters.StacksizeInMRight);
			IsStacksizeInBB = !IsStacksizeInM;
			if (IsStacksizeInBB)
				StacksizeRange = ConstructRange(model, ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			else
				StacksizeRange = ConstructRange(model, ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);

			IsEffStacksizeInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeInMLeft) || model.Pars.ContainsKey(ActionParameters.EffStacksizeInMRight);
			IsEffStacksizeInBB = !IsEffStacksizeInM;
			if (IsEffStacksizeInBB)
				EffStacksizeRange = ConstructRange(model, ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			else
				EffStacksizeRange = ConstructRange(model, ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);

			EffStacksizeToPotRange = ConstructRange(model, ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
			EffStacksizeToPrevVillActionRange = ConstructRange(model, ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
			EffStacksizeToInitialPotRange = ConstructRange(model, ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);

			IsEffStacksizeAmongVpipedInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMLeft) || model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMRight);
			IsEffStacksizeAmongVpipedInBB = !IsEffStacksizeAmongVpipedInM;
			if (IsEffStacksizeAmongVpipedInBB)
				EffStacksizeAmonthVpipedRange = ConstructRange(model, ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			else
				EffStacksizeAmonthVpipedRange = ConstructRange(model, ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);

			OnlyAllin = model.Pars.ContainsKey(ActionParameters.OnlyAllin);
			ExcludeAllIn = model.Pars.ContainsKey(ActionParameters.ExcludeAllin);
			IsReg = model.Pars.ContainsKey(ActionParameters.IsReg);
			IsFish = model.Pars.ContainsKey(ActionParameters.IsFish);
			IsFishOrAtLeastOneRegLeft = model.Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
			IsHeroInHand = model.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand);
			IsNotHero = model.Pars.ContainsKey(ActionParameters.IsNotHeroByNickname);
			// DisableRightInfinity returns the range itself, so the call can be chained straight
			// into the assignment.
			PlayersLeftInHand = ConstructRange(model, ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight, new Range(2, 10)).DisableRightInfinity();
			#endregion //Get ranges

			// Subscribed to the item collection rather than to StatRanges itself, so adding or
			// removing stat ranges refreshes IsDefault.
			StatRanges.Items.CollectionChanged += StatRangesChangedHandler;
			// Flags a plain call, read from the model's type rather than from a parameter key.
			IsCall = model.Type == ActionTypes.Call;
			// Cleared before UpdateIsDefault so that the final call actually computes IsDefault
			// from the fully loaded state.
			_isAssigningModel = false;
			UpdateIsDefault();
		}

		/// <summary>
		/// Writes the current state into the given model and returns that same instance. Pars is
		/// cleared and rebuilt, so any parameter key this method does not write is dropped from the
		/// model.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ActionInFilter GetModel(ActionInFilter model)
		{
			//save parameters of action
			model.Type = FilterActionTypesHelper.GetActionType(FilterActionType);
			model.IsPlayersAction = IsHerosAction;
			model.Positions = Positions.GetModel();

			model.StatRanges = StatRanges.GetModel();
			model.IsStatRangesAppliedToLeftVillains = IsStatRangesAppliedToLeftVillains;
			model.PlayerId = PlayerId;
			// Cleared before any Add so each key starts absent. Every key below is written by at
			// most one call, and the BB and M branches are mutually exclusive.
			model.Pars.Clear();
			// SetCheckbox adds a key only for ticked boxes, so an unticked box leaves no trace.
			// SetModel later reads that absence as false.
			SetCheckbox(model, IsFirstNonFoldActionOnStreet, ActionParameters.IsFirstNonFoldActionOnStreet);
			SetCheckbox(model, IsLastNonFoldActionOnStreet, ActionParameters.IsLastNonFoldActionOnStreet);
			SetCheckbox(model, IsFirstPlayersActionOnStreet, ActionParameters.IsFirstPlayersActionOnStreet);
			SetCheckbox(model, IsLastPlayersActionOnStreet, ActionParameters.IsLastPlayersActionOnStreet);
            SetCheckbox(model, IsFirstRaiseOnStreet, ActionParameters.IsFirstRaiseOnStreet);

			SetCheckbox(model, IsInPositionToEveryone, ActionParameters.IsInPositionToEveryone);
			SetCheckbox(model, IsOutOfPositionToEveryone, ActionParameters.IsOutOfPositionToEveryone);
			SetCheckbox(model, IsInPositionToPlayersVpiped, ActionParameters.IsInPositionPostflopToAllVpiped);
			SetCheckbox(model, IsOutOfPositionToPlayersVpiped, ActionParameters.IsOutOfPositionPostflopToAllVpiped);

			SetCheckbox(model, PostedStraddle, ActionParameters.PostedStraddle);
			SetCheckbox(model, NotPostedStraddle, ActionParameters.NotPostedStraddle);
			SetCheckbox(model, IsLimp, ActionParameters.IsLimp);
			SetCheckbox(model, IsNotLimp, ActionParameters.IsNotLimp);

			#region Set ranges
			// Stores the bet size under the BB or M keys according to the current unit flag.
			// Switching units in the editor therefore moves the same numbers to the other key
			// pair.
			if (IsBetSizeInBB)
				SetRange(model, BetSizeRange, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			else
				SetRange(model, BetSizeRange, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			SetRange(model, BetSizeToPotRange, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);

            SetRange(model, BetSizeToEffStackRange, ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight);
            SetRange(model, BetSizeToInitialPotOnStreetRange, ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			SetRange(model, BetSizeToPrevVillActionRange, ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);
			SetRange(model, PotBeforeActionRange, ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

			if (IsStacksizeInBB)
				SetRange(model, StacksizeRange, ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			else
				SetRange(model, StacksizeRange, ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
			SetRange(model, StacksizeToInitialPotRange, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);

			if (IsEffStacksizeInBB)
				SetRange(model, EffStacksizeRange, ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			else
				SetRange(model, EffStacksizeRange, ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);

			if (IsEffStacksizeAmongVpipedInBB)
				SetRange(model, EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			else
				SetRange(model, EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);

			SetRange(model, EffStacksizeToPotRange, ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
			SetRange(model, EffStacksizeToPrevVillActionRange, ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);

            SetRange(model, EffStacksizeToInitialPotRange, ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
			// Because PlayersLeftInHand defaults to 2 to 10, a choice of 3 to 10 stores only
			// PlayersLeftInHandLeft as 3, and on reload the right bound comes back as 10.
			SetRange(model, PlayersLeftInHand, ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);
            SetCheckbox(model, OnlyAllin, ActionParameters.OnlyAllin);
            SetCheckbox(model, ExcludeAllIn, ActionParameters.ExcludeAllin);
            SetCheckbox(model, IsFish, ActionParameters.IsFish);
            SetCheckbox(model, IsReg, ActionParameters.IsReg);
            SetCheckbox(model, IsFishOrAtLeastOneRegLeft, ActionParameters.IsFishOrAtLeast2RegsLeft);
            SetCheckbox(model, IsHero, ActionParameters.IsHeroByNickname);
            SetCheckbox(model, IsNotHero, ActionParameters.IsNotHeroByNickname);
            SetCheckbox(model, IsHeroInHand, ActionParameters.IsHeroLeftInHand);
			#endregion //Set ranges
			// Returned for chaining; it is the same object that was passed in, now updated.
			return model;
		}

		/// <summary>
		/// Writes each bound only when it differs from the range's default according to
		/// IsAlmostEqual. This keeps default bounds out of the dictionary, which is also what lets
		/// a model compare as default.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetRange(ActionInFilter model, RangeViewModel value, ActionParameters left, ActionParameters right)
		{
			// Left and right are checked independently. A range of 0 to 5 against a default of 0
			// to infinity stores only the right key, as 5.
			if (!value.Left.IsAlmostEqual(value.DefaultValue.Left))
				model.Pars.Add(left, value.Left);
			if (!value.Right.IsAlmostEqual(value.DefaultValue.Right))
				model.Pars.Add(right, value.Right);
		}

		/// <summary>
		/// Ticked boxes are stored as the value 1 and unticked ones are omitted. Only the key's
		/// presence is meaningful when reading back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCheckbox(ActionInFilter model, bool value, ActionParameters checkbox)
		{
			if (value)
			{
				model.Pars.Add(checkbox, 1);
			}
		}
		#endregion SetModel/GetModel methods

		/// <summary>
		/// Reads both bounds from the model, using the default range's bound for any missing key.
		/// It then wraps them in a RangeViewModel that keeps the default for SetRange and
		/// subscribes it to UpdateIsDefaultHandler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private RangeViewModel ConstructRange(ActionInFilter model, ActionParameters left, ActionParameters right, Range defaultRange = null)
		{
			// Without an explicit default the range is zero to infinity, which is the case for
			// most ranges in SetModel.
			if (defaultRange == null)
				defaultRange = Range.ZeroToInfInstance;

			double leftValue, rightValue;
			// Each bound falls back on its own. A model with only the left key at 3 gives 3 to the
			// default right bound.
			if (!model.Pars.TryGetValue(left, out leftValue))
				leftValue = defaultRange.Left;
			if (!model.Pars.TryGetValue(right, out rightValue))
				rightValue = defaultRange.Right;

			// The default range is passed along so that SetRange can later compare against the
			// same bounds this method fell back to.
			RangeViewModel range = new RangeViewModel(new Range(leftValue, rightValue), defaultRange);
			// Every range built here triggers an IsDefault recalculation on any property change of
			// the range.
			range.PropertyChanged += UpdateIsDefaultHandler;
			return range;
		}

		/// <summary>
		/// Recomputes IsDefault by building a model from the current state and asking it whether it
		/// is default. It is called from the three change handlers and once at the end of SetModel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateIsDefault()
		{
			// Skipped during SetModel, where properties are still being assigned; SetModel calls
			// this method once after it finishes.
			if (_isAssigningModel)
				return;
			// The parameterless GetModel is not declared in this class. Its result runs through
			// this class's GetModel override, so unchanged defaults add no keys and count toward a
			// default model.
			bool newValue = GetModel().IsDefault();
			// Assigning only on change avoids raising PropertyChanged for IsDefault when nothing
			// moved.
			if (newValue != IsDefault)
				IsDefault = newValue;
		}

		#endregion // Public methods

		/// <summary>
		/// Any property change on the positions view-model, whichever property it is, triggers a
		/// full IsDefault recalculation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PositionsChangedHandler(object sender, PropertyChangedEventArgs e)
		{
			UpdateIsDefault();
		}

		/// <summary>
		/// Fires for additions, removals and other changes to the stat range items; each one
		/// recalculates IsDefault.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StatRangesChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateIsDefault();
		}

		/// <summary>
		/// Shared by every RangeViewModel built in ConstructRange. Changing any bound of any range
		/// re-evaluates IsDefault for the whole action.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateIsDefaultHandler(object sender, PropertyChangedEventArgs e)
		{
			UpdateIsDefault();
		}
	}
}
