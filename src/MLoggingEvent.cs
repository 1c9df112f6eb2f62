/*
 * Pairs a log level with a line; both stay settable after construction.
 */
namespace LyncWrapper
{
	/// <summary>
	/// Class helper
	/// </summary>
	public class MLoggingEvent {
	 
		public MLoggingEvent(MessageType level, string line)
		{
			Level = level;
			Line = line;
		}
		public MessageType Level { get; set; }
		public string Line { get; set; }
	}
}
