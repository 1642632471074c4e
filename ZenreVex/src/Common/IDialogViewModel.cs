using System;

namespace ZenreVex.Common
{
	/// <summary>
	/// A dialog's view model: it raises DialogSuccess or DialogCanceled, and DialogResult is what
	/// the dialog gives back on success.
	/// </summary>
	public interface IDialogViewModel<T>
	{
		event Action DialogSuccess;

		event Action DialogCanceled;

		T DialogResult { get; }
	}
}
