namespace LyncWrapper
{
	/// <summary>
	/// Hands on that the Lync process is gone.
	/// </summary>
	public delegate void processDeliversDelegate(bool crashed);
}
