namespace ClientServerCommon
{
	public enum AnswerStatus
	{
		Ok = 0,
		/// <summary>
		/// The server holds no session of that id (it was restarted): a new key is needed.
		/// </summary>
		UnknownSession = 1,
		UnknownRequest = 2
	}
}
