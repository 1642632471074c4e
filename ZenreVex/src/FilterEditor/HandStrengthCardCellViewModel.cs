/*
 * Holds the six masks of one hand strength cell for editing: the flop, turn and river made-hand
 * values and the flop, turn and river board textures. SetModel copies them from the model through
 * the property setters, and GetModel writes them back into the model passed in and returns it.
 * Each mask setter raises a change for itself and for IsEmpty, so a view bound to IsEmpty updates
 * as the masks are set. IsSelected is selection state only and is never copied to or from the
 * model.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Edits one condition of a hand strength expression: the made hand on each street and the
	/// board texture. A cell that sets no mask is empty.
	/// </summary>
	public class HandStrengthCardCellViewModel : ViewModelBase<HandStrengthCardCell>, ISelectable
	{
		/// <summary>
		/// These backing fields are read and written only through their properties, so that every
		/// change also raises the IsEmpty notification.
		/// </summary>
		private HandValues flopHandValueMask;
		private HandValues turnHandValueMask;
		private HandValues riverHandValueMask;
		private FlopBoard flopBoardMask;
		private TurnBoard turnBoardMask;
		private RiverBoard riverBoardMask;
		private bool isSelected;

		public HandStrengthCardCellViewModel(HandStrengthCardCell model, object parent) : base(model, true, parent)
		{
		}

		public override void SetModel(HandStrengthCardCell model)
		{
			FlopHandValueMask = model.FlopHandValueMask;
			TurnHandValueMask = model.TurnHandValueMask;
			RiverHandValueMask = model.RiverHandValueMask;
			FlopBoardMask = model.FlopBoardMask;
			TurnBoardMask = model.TurnBoardMask;
			RiverBoardMask = model.RiverBoardMask;
		}

		public override HandStrengthCardCell GetModel(HandStrengthCardCell model)
		{
			model.FlopHandValueMask = FlopHandValueMask;
			model.TurnHandValueMask = TurnHandValueMask;
			model.RiverHandValueMask = RiverHandValueMask;
			model.FlopBoardMask = FlopBoardMask;
			model.TurnBoardMask = TurnBoardMask;
			model.RiverBoardMask = RiverBoardMask;
			return model;
		}

		/// <summary>
		/// The card the cell stands in.
		/// </summary>
		public HandStrengthCardViewModel ParentCard => Parent as HandStrengthCardViewModel;

		/// <summary>
		/// A mask of zero means nothing is set, so a cell is empty only when all six masks are
		/// zero. A cell with only FlopBoardMask set is not empty.
		/// </summary>
		public bool IsEmpty => FlopHandValueMask == 0 && TurnHandValueMask == 0 && RiverHandValueMask == 0
			&& FlopBoardMask == 0 && TurnBoardMask == 0 && RiverBoardMask == 0;

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				RaisePropertyChanged(nameof(IsSelected));
			}
		}

		public HandValues FlopHandValueMask
		{
			get { return flopHandValueMask; }
			set
			{
				flopHandValueMask = value;
				RaiseMaskChanged(nameof(FlopHandValueMask));
			}
		}

		public HandValues TurnHandValueMask
		{
			get { return turnHandValueMask; }
			set
			{
				turnHandValueMask = value;
				RaiseMaskChanged(nameof(TurnHandValueMask));
			}
		}

		public HandValues RiverHandValueMask
		{
			get { return riverHandValueMask; }
			set
			{
				riverHandValueMask = value;
				RaiseMaskChanged(nameof(RiverHandValueMask));
			}
		}

		public FlopBoard FlopBoardMask
		{
			get { return flopBoardMask; }
			set
			{
				flopBoardMask = value;
				RaiseMaskChanged(nameof(FlopBoardMask));
			}
		}

		public TurnBoard TurnBoardMask
		{
			get { return turnBoardMask; }
			set
			{
				turnBoardMask = value;
				RaiseMaskChanged(nameof(TurnBoardMask));
			}
		}

		public RiverBoard RiverBoardMask
		{
			get { return riverBoardMask; }
			set
			{
				riverBoardMask = value;
				RaiseMaskChanged(nameof(RiverBoardMask));
			}
		}

		/// <summary>
		/// IsEmpty has no setter and no field of its own, so every mask change must announce it
		/// here.
		/// </summary>
		private void RaiseMaskChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
			RaisePropertyChanged(nameof(IsEmpty));
		}
	}
}
