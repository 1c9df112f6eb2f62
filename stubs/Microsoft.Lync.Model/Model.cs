// Stand-in for the Lync client SDK, which no registry serves: it stores what the host hands it and
// raises the client's events; it decides nothing.
using System.Collections.Generic;
using Microsoft.Lync.Model.Conversation;

namespace Microsoft.Lync.Model
{
	public enum ContactAvailability { Invalid = -1, None = 0, Free = 3500, FreeIdle = 5000, Busy = 6500, BusyIdle = 7500, DoNotDisturb = 9500, TemporarilyAway = 12500, Away = 15500, Offline = 18500 }
	public enum ContactEndpointType { WorkPhone, MobilePhone, HomePhone }
	public enum ContactInformationType { FirstName, LastName, DisplayName, Availability, Activity, ContactEndpoints }

	public class LyncClient
	{
		private static readonly LyncClient client_ = new LyncClient();
		public static LyncClient GetClient() { return client_; }
		public ConversationManager ConversationManager { get; } = new ConversationManager();
	}

	public class ContactEndpoint
	{
		public ContactEndpoint(string uri, ContactEndpointType type)
		{
			Uri = uri;
			Type = type;
		}
		public string Uri { get; }
		public ContactEndpointType Type { get; }
	}

	public class Contact
	{
		public Contact(string uri, string firstName, string lastName, string displayName)
		{
			Uri = uri;
			Information[ContactInformationType.FirstName] = firstName;
			Information[ContactInformationType.LastName] = lastName;
			Information[ContactInformationType.DisplayName] = displayName;
		}
		public string Uri { get; }
		/// <summary>
		/// The host's part: what GetContactInformation answers for each type.
		/// </summary>
		public Dictionary<ContactInformationType, object> Information { get; } = new Dictionary<ContactInformationType, object>();
		public object GetContactInformation(ContactInformationType type)
		{
			object o;
			Information.TryGetValue(type, out o);
			return o;
		}
	}
}
