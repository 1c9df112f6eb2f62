/*
 * Checks which number the proxy hands on for each shape of incoming conversation and presence, and
 * how LyncPresenceHelper maps presences. Each hand-in is paired with the next item taken from
 * delivered_, so a stray delivery shifts every later assertion. next fails after five seconds, or
 * when the item has the wrong type.
 */
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Xunit;

namespace LyncWrapper.Tests
{
	public class LyncObserverRuleTests : LyncProxyTestBase
	{
		private static readonly Contact ann_ = new Contact("sip:ann@example.com", "Ann", "Lee", "Ann Lee");
		
		[Fact]
		public void participantAndNumberRules()
		{
			// The non-self participant's endpoint wins, even when a self participant follows it.
			handIn(true, new Participant(false, ann_, "tel:+100"), new Participant(true, ann_, "tel:+999"));
			Assert.Equal("+100", next<MParticipant>().Number);
			handIn(true, new Participant(true, ann_, "tel:+150"));
			Assert.Equal("+150", next<MParticipant>().Number);
			// The endpoint is a sip uri, so the number comes from the contact's tel uri, with %23
			// turned into #.
			incoming("sip:ann@example.com", new Contact("tel:+200%2399", "Ann", "Lee", "Ann Lee"));
			Assert.Equal("+200#99", next<MParticipant>().Number);
			Participant caller = new Participant(false, ann_, "tel:+300");
			// Three participants give no call and no end; taking the +400 call next proves nothing
			// was queued for +300.
			Assert.False(handIn(true, caller, caller, caller).Ended);
			incoming("tel:+400", ann_);
			Assert.Equal("+400", next<MParticipant>().Number);
		}
		
		[Fact]
		public void phoneEndpointRules()
		{
			// A work phone beats an earlier mobile, and a null entry is passed over.
			Contact bo = sipContact(ContactAvailability.Away, new ContactEndpoint("tel:+2", ContactEndpointType.MobilePhone), new ContactEndpoint("tel:+1", ContactEndpointType.WorkPhone), null);
			incoming(bo.Uri, bo);
			Assert.Equal("+1", next<MParticipant>().Number);
			bo = sipContact(ContactAvailability.Away, new ContactEndpoint("tel:+3", ContactEndpointType.HomePhone), new ContactEndpoint("tel:+2", ContactEndpointType.MobilePhone));
			incoming(bo.Uri, bo);
			Assert.Equal("+2", next<MParticipant>().Number);
			// The sip work endpoint and the empty mobile are skipped, which leaves the home phone.
			bo = sipContact(ContactAvailability.Away, new ContactEndpoint("tel:+3", ContactEndpointType.HomePhone), new ContactEndpoint("sip:w@example.com", ContactEndpointType.WorkPhone), new ContactEndpoint("", ContactEndpointType.MobilePhone));
			incoming(bo.Uri, bo);
			Assert.Equal("+3", next<MParticipant>().Number);
			// No endpoint list at all gives an error log, where an empty list gives an info log.
			bo.Information.Remove(ContactInformationType.ContactEndpoints);
			incoming(bo.Uri, bo);
			Assert.Equal(MessageType.MESSAGE_ERROR, next<MLoggingEvent>().Level);
		}
		
		[Fact]
		public void presenceRules()
		{
			Contact bo = sipContact(ContactAvailability.Away, new ContactEndpoint("tel:+4", ContactEndpointType.WorkPhone));
			bo.Information[ContactInformationType.Activity] = "Away";
			incoming(bo.Uri, bo);
			Assert.Equal("+4", next<MParticipant>().Number);
			bo = sipContact(ContactAvailability.Free, new ContactEndpoint("tel:+5", ContactEndpointType.WorkPhone));
			incoming(bo.Uri, bo);
			Assert.Equal(MessageType.MESSAGE_INFO, next<MLoggingEvent>().Level);
			// The phone activity outranks even Offline, and the meeting activity outranks Free.
			Assert.Equal(Availability.InCall, LyncPresenceHelper.convertToAvailability(ContactAvailability.Offline, LyncPresenceHelper.phoneId()));
			Assert.Equal(Availability.InMeeting, LyncPresenceHelper.convertToAvailability(ContactAvailability.Free, LyncPresenceHelper.meetingId()));
			Assert.Equal(Availability.AutomaticAway, LyncPresenceHelper.convertToAvailability(ContactAvailability.Away, "Away"));
			Assert.Equal(Availability.None, LyncPresenceHelper.convertToAvailability(ContactAvailability.None, null));
		}
		
		[Fact]
		public void failedCallGivesFatalLogAndDeliveryGoesOn()
		{
			// A conversation without participants gives a fatal log, and the call handed in after
			// it still arrives.
			handIn(true);
			Assert.Equal(MessageType.MESSAGE_FATAL, next<MLoggingEvent>().Level);
			incoming("tel:+6", ann_);
			Assert.Equal("+6", next<MParticipant>().Number);
		}
	}
}
