using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Xunit;

namespace LyncWrapper.Tests
{
	public class LyncProxyTests : LyncProxyTestBase
	{
		[Fact]
		public void incomingCallIsHandedOnAndEnded()
		{
			// The ;ext= part is cut from the number, and the conversation is ended once the call
			// is handed on.
			Conversation c = incoming("tel:+4930123;ext=9", new Contact("sip:ann@example.com", "Ann", "Lee", "Ann Lee"));
			MParticipant p = next<MParticipant>();
			Assert.Equal(new[] { "+4930123", "Ann", "Lee", "Ann Lee" }, new[] { p.Number, p.FirstName, p.LastName, p.DisplayName });
			Assert.True(c.Ended);
		}
		
		[Fact]
		public void conversationNotifiedLaterIsHandedOn()
		{
			// Nothing happens until the modality turns Notified, and the tel endpoint is used even
			// though Free is not listed.
			Conversation c = incoming("tel:+111", sipContact(ContactAvailability.Free), false);
			Assert.False(c.Ended);
			c.Modalities[ModalityTypes.AudioVideo].ChangeState(ModalityState.Notified);
			Assert.Equal("+111", next<MParticipant>().Number);
			Assert.True(c.Ended);
		}
		
		[Fact]
		public void contactWithListedPresenceIsHandedOnWithPhone()
		{
			Contact bo = sipContact(ContactAvailability.Away, new ContactEndpoint("tel:+222", ContactEndpointType.WorkPhone));
			incoming(bo.Uri, bo);
			Assert.Equal("+222", next<MParticipant>().Number);
		}
		
		[Fact]
		public void callWithoutNumberGivesInfoLogAndIsNotEnded()
		{
			// A listed presence with no phone gives an info log and leaves the call open.
			Contact bo = sipContact(ContactAvailability.Away);
			Conversation c = incoming(bo.Uri, bo);
			Assert.Equal(MessageType.MESSAGE_INFO, next<MLoggingEvent>().Level);
			Assert.False(c.Ended);
		}
		
		[Fact]
		public void crashIsHandedOnWhenNoLyncProcessRuns()
		{
			object o;
			// While lync runs, no crash comes within half a second; a proxy started with no lync
			// process running reports one too.
			Assert.False(delivered_.TryTake(out o, 500));
			stopLync();
			Assert.True(next<bool>());
			LyncProxy proxy = new LyncProxy();
			proxy.crashDelivered += crashed => delivered_.Add(crashed);
			proxy.Start();
			Assert.True(next<bool>());
			proxy.Stop();
		}
		
		[Fact]
		public void callAfterStopIsNotHandedOn()
		{
			proxy_.Stop();
			// After Stop, the conversation is left open.
			Assert.False(incoming("tel:+333", sipContact(ContactAvailability.Free)).Ended);
		}
		
		[Fact]
		public void availabilityIsConverted()
		{
			Assert.Equal(Availability.Busy, LyncPresenceHelper.convertToAvailability(ContactAvailability.Busy, null));
		}
		
		[Fact]
		public void lyncProcessIsFound()
		{
			Assert.True(LyncProcessHelper.isProcessRunning());
			stopLync();
			Assert.False(LyncProcessHelper.isProcessRunning());
		}
	}
}
