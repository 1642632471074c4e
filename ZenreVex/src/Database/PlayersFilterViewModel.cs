using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Database
{
	/// <summary>
	/// A filter of the players list: its ranges are edited in place on a copy of the saved filter,
	/// Apply hands a copy of them to FilterChanged and Reset puts every range back to its widest
	/// bounds first.
	/// </summary>
	public abstract class PlayersFilterViewModel<TFilter> : ObservableObject where TFilter : class
	{
		private TFilter filter;

		public event Action<TFilter> FilterChanged;

		/// <summary>
		/// A missing saved filter starts at the defaults.
		/// </summary>
		protected PlayersFilterViewModel(TFilter filter)
		{
			Filter = filter != null ? Copy(filter) : GetDefault();
		}

		public TFilter Filter
		{
			get { return filter; }
			private set
			{
				filter = value;
				RaisePropertyChanged();
			}
		}

		public ICommand ApplyCommand => new RelayCommand(ApplyExecute);

		public ICommand ResetCommand => new RelayCommand(ResetExecute, () => !IsDefault(Filter));

		protected abstract TFilter GetDefault();

		protected abstract TFilter Copy(TFilter filter);

		protected abstract bool IsDefault(TFilter filter);

		public void ApplyExecute()
		{
			FilterChanged?.Invoke(Copy(Filter));
		}

		public void ResetExecute()
		{
			Filter = GetDefault();
			ApplyExecute();
		}
	}
}
