/*
 * Maps a Lync contact availability plus activity string to the wrapper's own Availability values,
 * and exposes the phone and meeting activity ids. The activity is checked before the availability,
 * so a matching activity overrides it.
 */
namespace LyncWrapper
{
	/// <summary>
	/// Description of LyncPresenceHelper.
	/// </summary>
	public class LyncPresenceHelper
	{
		// pre-defined activities
		private const string _onphone_id = "on-the-phone";
		private const string _inmeeting_id = "in-a-meeting";
		/// <summary>
		/// Compared case-sensitively, and only when the availability is Away.
		/// </summary>
		private const string _automatic_away_id = "Away";
		
		/// <summary>
		/// Lets callers compare activities against the same ids this mapping uses.
		/// </summary>
		public static string phoneId()
		{
			return _onphone_id;
		}
		public static string meetingId()
		{
			return _inmeeting_id;
		}
		
		/// <summary>
		/// Example: Away with activity "on-the-phone" gives InCall, Away with activity "Away" gives
		/// AutomaticAway, and Away with any other activity gives Away.
		/// </summary>
		public static Availability convertToAvailability(
			Microsoft.Lync.Model.ContactAvailability cAvailability,
			string activity)
		{
			/* ContactAvailability should be one(?) of Int
				 * Away = 15500,
				 * Busy = 6500,
				 * BusyIdle = 7500,
				 * DoNotDisturb = 9500,
				 * Free = 3500,
				 * FreeIdle = 5000,
				 * Invalid = -1,
				 * Offline = 18500,
				 * TemporarilyAway = 12500,
				 */
			
			// when online in lync we are identified by an activity:
			if (activity == _onphone_id)
			{
				return Availability.InCall;
			}
			else if (activity == _inmeeting_id)
			{
				return Availability.InMeeting;
			}
			// finally determine from availability with patching "away"
			switch (cAvailability)
			{
				case Microsoft.Lync.Model.ContactAvailability.Away:
					if (activity == _automatic_away_id) { return Availability.AutomaticAway; }
					return Availability.Away;
				case Microsoft.Lync.Model.ContactAvailability.Busy:
					return Availability.Busy;
				case Microsoft.Lync.Model.ContactAvailability.BusyIdle:
					return Availability.BusyIdle;
				case Microsoft.Lync.Model.ContactAvailability.DoNotDisturb:
					return Availability.DoNotDisturb;
				case Microsoft.Lync.Model.ContactAvailability.Free:
					return Availability.Free;
				case Microsoft.Lync.Model.ContactAvailability.FreeIdle:
					return Availability.FreeIdle;
				case Microsoft.Lync.Model.ContactAvailability.Invalid:
					return Availability.Invalid;
				case Microsoft.Lync.Model.ContactAvailability.Offline:
					return Availability.Offline;
				case Microsoft.Lync.Model.ContactAvailability.TemporarilyAway:
					return Availability.TemporarilyAway;
				default:
					// Values with no case, such as ContactAvailability.None, end up here.
					return Availability.None;
			}
		}
	}
}
