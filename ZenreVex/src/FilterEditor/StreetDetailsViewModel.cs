using System;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Edits how a street must begin: how many players and how large a pot. A range left at its
	/// default places no condition and is saved as null.
	/// </summary>
	public class StreetDetailsViewModel : ViewModelBase<StreetDetails>
	{
		private static readonly Range DefaultPlayersCountRange = new Range(2, 10);

		private RangeViewModel initialPlayersCountRange;
		private RangeViewModel initialPotRange;
		private bool isDefault;

		/// <summary>
		/// Raised when IsDefault changes.
		/// </summary>
		public event Action IsDefaultChanged = delegate { };

		/// <summary>
		/// A null model (a street without details) opens at the defaults.
		/// </summary>
		public StreetDetailsViewModel(StreetDetails model) : base(model ?? new StreetDetails())
		{
		}

		public override void SetModel(StreetDetails model)
		{
			InitialPlayersCountRange = new RangeViewModel(model.InitialPlayersCountRange ?? DefaultPlayersCountRange.Clone(), DefaultPlayersCountRange).DisableRightInfinity();
			InitialPotRange = new RangeViewModel(model.InitialPotRange ?? Range.ZeroToInfInstance.Clone(), Range.ZeroToInfInstance);
			InitialPlayersCountRange.PropertyChanged += RangeChanged;
			InitialPotRange.PropertyChanged += RangeChanged;
			UpdateIsDefault();
		}

		public override StreetDetails GetModel(StreetDetails model)
		{
			model.InitialPlayersCountRange = InitialPlayersCountRange.Equals(DefaultPlayersCountRange) ? null : InitialPlayersCountRange.GetModel();
			model.InitialPotRange = InitialPotRange.Equals(Range.ZeroToInfInstance) ? null : InitialPotRange.GetModel();
			return model;
		}

		public RangeViewModel InitialPlayersCountRange
		{
			get { return initialPlayersCountRange; }
			set
			{
				initialPlayersCountRange = value;
				RaisePropertyChanged(nameof(InitialPlayersCountRange));
			}
		}

		public RangeViewModel InitialPotRange
		{
			get { return initialPotRange; }
			set
			{
				initialPotRange = value;
				RaisePropertyChanged(nameof(InitialPotRange));
			}
		}

		public bool IsDefault
		{
			get { return isDefault; }
			private set
			{
				isDefault = value;
				RaisePropertyChanged(nameof(IsDefault));
			}
		}

		private void RangeChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateIsDefault();
		}

		private void UpdateIsDefault()
		{
			bool newValue = InitialPlayersCountRange.Equals(DefaultPlayersCountRange) && InitialPotRange.Equals(Range.ZeroToInfInstance);
			if (newValue == IsDefault)
				return;

			IsDefault = newValue;
			IsDefaultChanged();
		}
	}
}
