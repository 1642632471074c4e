namespace ZenreVex.Common
{
	/// <summary>
	/// Adds no members; it gives OK/Cancel dialogs a distinct type.
	/// </summary>
	public class OkCancelDialogView : DialogView
	{

	}
}
