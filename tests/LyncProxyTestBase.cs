using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LyncWrapper.Tests
{
	/// <summary>
	/// Each test gets a running stand-in lync process and a started LyncProxy that puts all it hands
	/// on into delivered_; the tests share the stand-in Lync client, so they run one at a time.
	/// </summary>
	public abstract class LyncProxyTestBase : IDisposable
	{
		protected readonly LyncProxy proxy_ = new LyncProxy();
		protected readonly BlockingCollection<object> delivered_ = new BlockingCollection<object>();
		
		protected LyncProxyTestBase()
		{
			startLync();
			proxy_._forceCallPresencesList.Add(Availability.Away);
			proxy_.callDelivered += p => delivered_.Add(p);
			proxy_.logDelivered += e => delivered_.Add(e);
			proxy_.crashDelivered += crashed => delivered_.Add(crashed);
			proxy_.Start();
		}
		
		public void Dispose()
		{
			proxy_.Stop();
			stopLync();
		}
		
		/// <summary>
		/// Starts the stand-in through a shell that leaves it behind: Mono names a process by its
		/// path, not as lync, while it is Mono's own child.
		/// </summary>
		private static void startLync()
		{
			Process.Start("sh", "-c \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/lync") + " 60 &\"").WaitForExit();
			waitForLync(true);
		}
		
		protected static void stopLync()
		{
			foreach (Process p in Process.GetProcessesByName("lync")) { p.Kill(); }
			waitForLync(false);
		}
		
		private static void waitForLync(bool running)
		{
			for (int i = 0; i < 100 && LyncProcessHelper.isProcessRunning() != running; i++) { Thread.Sleep(50); }
		}
		
		protected T next<T>()
		{
			object o;
			Assert.True(delivered_.TryTake(out o, 5000), "nothing was handed on");
			return Assert.IsType<T>(o);
		}
		
		protected static Contact sipContact(ContactAvailability availability, params ContactEndpoint[] phones)
		{
			Contact c = new Contact("sip:bo@example.com", "Bo", "Ng", "Bo Ng");
			c.Information[ContactInformationType.Availability] = availability;
			c.Information[ContactInformationType.ContactEndpoints] = new List<object>(phones);
			return c;
		}
		
		protected static Conversation handIn(bool notified, params Participant[] participants)
		{
			Conversation c = new Conversation(participants);
			if (notified) { c.Modalities[ModalityTypes.AudioVideo].ChangeState(ModalityState.Notified); }
			LyncClient.GetClient().ConversationManager.AddIncoming(c);
			return c;
		}
		
		protected static Conversation incoming(string endpointUri, Contact caller, bool notified = true)
		{
			Participant self = new Participant(true, new Contact("sip:me@example.com", "Me", "Self", "Me"), "sip:me@example.com");
			return handIn(notified, self, new Participant(false, caller, endpointUri));
		}
	}
}
