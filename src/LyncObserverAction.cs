namespace LyncWrapper
{
	/// <summary>
	/// What an observer response is: a call to hand on, or a log line.
	/// </summary>
	public enum LyncObserverAction
	{
		Call, Log
	}
}
