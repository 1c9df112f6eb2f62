namespace LyncWrapper
{
	/// <summary>
	/// Hands on an incoming call for the caller to dial.
	/// </summary>
	public delegate void callDeliversDelegate(MParticipant participant);
}
