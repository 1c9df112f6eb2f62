namespace LyncWrapper
{
	/// <summary>
	/// Hands on a log line.
	/// </summary>
	public delegate void logDeliversDelegate(MLoggingEvent logEvent);
}
