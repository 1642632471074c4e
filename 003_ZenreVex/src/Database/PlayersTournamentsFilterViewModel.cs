using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Database
{
	/// <summary>
	/// The tournaments filter of the players list: its ranges are edited in place, Apply hands a
	/// copy of them to FilterChanged and Reset puts every range back to its widest bounds first.
	/// </summary>
	public class PlayersTournamentsFilterViewModel : ObservableObject
	{
		private PlayersTournametnsFilter filter;

		public event Action<PlayersTournametnsFilter> FilterChanged;

		/// <summary>
		/// A missing saved filter starts at the defaults.
		/// </summary>
		public PlayersTournamentsFilterViewModel(PlayersTournametnsFilter filter)
		{
			Filter = filter ?? CreateDefault();
		}

		public PlayersTournametnsFilter Filter
		{
			get { return filter; }
			private set
			{
				filter = value;
				RaisePropertyChanged();
			}
		}

		public ICommand ApplyCommand => new RelayCommand(ApplyExecute);

		public ICommand ResetCommand => new RelayCommand(ResetExecute, () => !Filter.IsDefault());

		public static PlayersTournametnsFilter CreateDefault()
		{
			return new PlayersTournametnsFilter
			{
				HandsRange = new Range(0, double.PositiveInfinity), VpipRange = new Range(0, 100), PfrRange = new Range(0, 100),
				WonRange = new Range(double.NegativeInfinity, double.PositiveInfinity), RoiRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
				TournamentsCountRange = new Range(0, double.PositiveInfinity)
			};
		}

		public void ApplyExecute()
		{
			FilterChanged?.Invoke(new PlayersTournametnsFilter
			{
				HandsRange = Filter.HandsRange.Clone(), VpipRange = Filter.VpipRange.Clone(), PfrRange = Filter.PfrRange.Clone(),
				WonRange = Filter.WonRange.Clone(), RoiRange = Filter.RoiRange.Clone(), TournamentsCountRange = Filter.TournamentsCountRange.Clone()
			});
		}

		public void ResetExecute()
		{
			Filter = CreateDefault();
			ApplyExecute();
		}
	}
}
