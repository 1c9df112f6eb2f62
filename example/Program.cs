using System;
using System.Collections.Generic;
using System.Threading;
using LyncWrapper;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;

/// <summary>
/// Plays the phone front end over LyncProxy, and the Lync client through its stand-in.
/// </summary>
class Program
{
	static void Main()
	{
		// Three items are expected: calls for Ann and Bob, and a log line for Cy, whose Free
		// presence is not in the listed presences.
		CountdownEvent delivered = new CountdownEvent(3);
		LyncProxy proxy = new LyncProxy();
		proxy._forceCallPresencesList.Add(Availability.Away);
		proxy.callDelivered += p => {
			Console.WriteLine("call {0}: {1} {2} ({3})", p.Number, p.FirstName, p.LastName, p.DisplayName);
			delivered.Signal();
		};
		proxy.logDelivered += e => {
			Console.WriteLine("log {0}: {1}", e.Level, e.Line);
			delivered.Signal();
		};
		ManualResetEvent crash = new ManualResetEvent(false);
		proxy.crashDelivered += crashed => {
			Console.WriteLine("crash: no lync process runs");
			crash.Set();
		};
		proxy.Start();

		incoming("tel:+4930123456;ext=12", new Contact("sip:ann@example.com", "Ann", "Lee", "Ann Lee"));
		Contact bob = new Contact("sip:bob@example.com", "Bob", "Marsh", "Bob Marsh");
		bob.Information[ContactInformationType.Availability] = ContactAvailability.Away;
		// Bob is Away, which is a listed presence, so one of his phone endpoints is picked; the
		// tests expect the work phone to win over the mobile.
		bob.Information[ContactInformationType.ContactEndpoints] = new List<object> {
			new ContactEndpoint("tel:+491701234567", ContactEndpointType.MobilePhone),
			new ContactEndpoint("tel:+4989555123", ContactEndpointType.WorkPhone)
		};
		incoming(bob.Uri, bob);
		Contact cy = new Contact("sip:cy@example.com", "Cy", "Gray", "Cy Gray");
		cy.Information[ContactInformationType.Availability] = ContactAvailability.Free;
		incoming(cy.Uri, cy);

		delivered.Wait(5000);
		crash.WaitOne(1000);
		proxy.Stop();
	}

	static void incoming(string endpointUri, Contact caller)
	{
		Conversation c = new Conversation(
			new Participant(true, new Contact("sip:me@example.com", "Me", "Self", "Me"), "sip:me@example.com"),
			new Participant(false, caller, endpointUri));
		c.Modalities[ModalityTypes.AudioVideo].ChangeState(ModalityState.Notified);
		LyncClient.GetClient().ConversationManager.AddIncoming(c);
	}
}
