using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Database
{
	/// <summary>
	/// The cash filter of the players list: its ranges are edited in place, Apply hands a copy of
	/// them to FilterChanged and Reset puts every range back to its widest bounds first.
	/// </summary>
	public class PlayersCashFilterViewModel : ObservableObject
	{
		private PlayersCashFilter filter;

		public event Action<PlayersCashFilter> FilterChanged;

		/// <summary>
		/// A missing saved filter starts at the defaults.
		/// </summary>
		public PlayersCashFilterViewModel(PlayersCashFilter filter)
		{
			Filter = filter ?? CreateDefault();
		}

		public PlayersCashFilter Filter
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

		public static PlayersCashFilter CreateDefault()
		{
			var any = new Range(double.NegativeInfinity, double.PositiveInfinity);
			return new PlayersCashFilter
			{
				HandsRange = new Range(0, double.PositiveInfinity), VpipRange = new Range(0, 100), PfrRange = new Range(0, 100),
				WonRange = any.Clone(), WonEvRange = any.Clone(), WinRateRange = any.Clone(), EvWinRateRange = any.Clone(), WonFromHeroRange = any.Clone()
			};
		}

		public void ApplyExecute()
		{
			FilterChanged?.Invoke(new PlayersCashFilter
			{
				HandsRange = Filter.HandsRange.Clone(), VpipRange = Filter.VpipRange.Clone(), PfrRange = Filter.PfrRange.Clone(),
				WonRange = Filter.WonRange.Clone(), WonEvRange = Filter.WonEvRange.Clone(), WinRateRange = Filter.WinRateRange.Clone(),
				EvWinRateRange = Filter.EvWinRateRange.Clone(), WonFromHeroRange = Filter.WonFromHeroRange.Clone()
			});
		}

		public void ResetExecute()
		{
			Filter = CreateDefault();
			ApplyExecute();
		}
	}
}
