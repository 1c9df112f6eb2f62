/*
 * One queued observer message: a call with number and contact names, or a log text with level.
 */
namespace LyncWrapper
{
	/// <summary>
	/// Observer Thread response class
	/// </summary>
	public class LyncObserverData
	{
		public LyncObserverAction act;
		public string number;
		public string uri;
		public string firstName;
		public string lastName;
		public string displayName;
		public string logtext;
		public MessageType loglevel;
	}
}
