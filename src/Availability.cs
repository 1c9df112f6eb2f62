namespace LyncWrapper
{
	/// <summary>
	/// A contact's presence as the caller's presence list names it.
	/// </summary>
	public enum Availability
	{
		None, Free, FreeIdle, Busy, BusyIdle, DoNotDisturb, TemporarilyAway, Away, AutomaticAway,
		Offline, Invalid, InCall, InMeeting
	}
}
