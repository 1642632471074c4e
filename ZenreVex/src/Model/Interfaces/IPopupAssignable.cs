namespace ZenreVex.Model.Interfaces
{
	/// <summary>
	/// Cell content that can open a popup chosen in the editor instead of the default one.
	/// </summary>
	public interface IPopupAssignable
	{
		bool IsPopupAssigned { get; }

		/// <summary>
		/// Id of a popup profile or of one stat page of a popup; 0 when none is chosen.
		/// </summary>
		int AssignedPopupId { get; }
	}
}
