using System;

namespace CalsaLia
{
	/// <summary>
	/// What the critical error dialog shows: that the program closes, and the error.
	/// </summary>
	public class CriticalErrorDialogViewModel
	{
		public CriticalErrorDialogViewModel(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; }

		public string Message => "A critical error occurred and CalsaLia will close. The error is written to the log.";

		public string Details => Exception?.ToString();
	}
}
