namespace LyncWrapper
{
	/// <summary>
	/// Level of a log line handed to the caller.
	/// </summary>
	public enum MessageType
	{
		MESSAGE_INFO, MESSAGE_ERROR, MESSAGE_FATAL
	}
}
