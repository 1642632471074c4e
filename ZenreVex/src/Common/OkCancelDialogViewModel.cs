using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Puts a model's view model between OK and Cancel; OK gives back the model the view model
	/// holds.
	/// </summary>
	public class OkCancelDialogViewModel<T> : IDialogViewModel<T>
	{
		public ViewModelBase<T> Content { get; }

		public OkCancelDialogViewModel(ViewModelBase<T> content)
		{
			Content = content;
		}

		public event Action DialogSuccess;

		public event Action DialogCanceled;

		public T DialogResult => Content.GetModel();

		public ICommand OkCommand => new RelayCommand(() => DialogSuccess?.Invoke());

		public ICommand CancelCommand => new RelayCommand(() => DialogCanceled?.Invoke());
	}
}
