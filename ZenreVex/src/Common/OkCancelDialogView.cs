namespace ZenreVex.Common
{
	/// <summary>
	/// Gives OK/Cancel dialogs a distinct type.
	/// </summary>
	public class OkCancelDialogView : DialogView
	{
		/// <summary>
		/// The given element is the dialog's own part, shown inside the OK/Cancel frame.
		/// </summary>
		public OkCancelDialogView(System.Windows.FrameworkElement dialogContent)
		{
			DialogContent = dialogContent;
		}

		/// <summary>
		/// A dialog whose own part is given afterwards.
		/// </summary>
		public OkCancelDialogView()
		{
		}
	}
}
