/*
 * Watches the Lync client for incoming audio calls, finds a phone number for the other party, ends
 * the Lync conversation and queues a Call item for a consumer. Failures are queued as Log items. A
 * conversation whose audio is already Notified is handled at once; any other conversation gets a
 * modality-state handler that handles it once it reaches Notified. The number comes from the
 * endpoint URI or the contact URI. If both are addresses, it comes from the contact's phone
 * endpoints, but only when the contact's presence is in the proxy's forced-call list. Each enqueue
 * is followed by setting the shared AutoResetEvent so the waiting consumer wakes.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;


using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation.AudioVideo;

namespace LyncWrapper
{
	/// <summary>
	/// Individual Thread performing the LyncObserver tasks
	/// </summary>
	public class LyncObserverThread
	{
		/// <summary>
		/// URIs containing this are not used as numbers.
		/// </summary>
		private const string constAt_ = "@";
		
		private LyncProxy proxy_;
		private ConcurrentQueue<LyncObserverData> sq_;
		private AutoResetEvent signal_;
		private List<Availability> callPresencesList_ = new List<Availability>();
		
		public LyncObserverThread(
			LyncProxy proxy,
			ConcurrentQueue<LyncObserverData> sq,
			AutoResetEvent signal)
		{
			// Affects whichever thread calls the constructor, not a thread owned by this object.
			Thread.CurrentThread.Priority = ThreadPriority.Highest;
			proxy_ = proxy;
			sq_ = sq;
			signal_ = signal;
			// Replaces the empty initial list; these are the presences for which
			// needsPhoneResolving asks for a phone lookup.
			callPresencesList_ = proxy_._forceCallPresencesList;
		}
		
		public void Start()
		{
			// Calling Start twice without Stop attaches the handler twice, so each new
			// conversation would be handled twice.
			LyncClient.GetClient().ConversationManager.ConversationAdded += LyncObserverThread_ConversationAddedObserver;
		}
		
		public void Stop()
		{
			// Detaches only the conversation-added handler; modality handlers already attached to
			// conversations stay attached.
			LyncClient.GetClient().ConversationManager.ConversationAdded -= LyncObserverThread_ConversationAddedObserver;
		}
		
		// events
		public void LyncObserverThread_ConversationAddedObserver(object sender, ConversationManagerEventArgs e)
		{
			// Notified marks an incoming audio invitation that has not been answered.
			Conversation c = e.Conversation;
			// Audio conversation without replies..
			if (c.Modalities[ModalityTypes.AudioVideo].State == ModalityState.Notified)
			{
				// Any exception, including the one from an empty participant list, becomes a fatal
				// Log item so it does not leave the handler.
				try {
					// to distinguish the callee we need to route the number from the participants
					handleConversation(c);
					
				} catch (Exception ex) {
					LyncObserverData d = new LyncObserverData();
					d.act = LyncObserverAction.Log;
					d.logtext = "Failed to start handling call ex: " + ex.Message;
					d.loglevel = MessageType.MESSAGE_FATAL;
					sq_.Enqueue(d); signal_.Set();
				}
				
			} else {
				// attach to state change
				// the aim is to catch conferences, 
				c.Modalities[ModalityTypes.AudioVideo].ModalityStateChanged
					+= LyncObserverThread_ModalityStateChanged;
			}
		}
		
		// events 
		public void LyncObserverThread_ModalityStateChanged(object sender, ModalityStateChangedEventArgs e)
		{
			// Other senders and states are ignored, so only the change to Notified triggers
			// handling.
			AVModality avMod = sender as AVModality;
			if (avMod != null && avMod.State == ModalityState.Notified) {
				try {
					// now handle conversation..
					handleConversation(avMod.Conversation);
				} catch (Exception ex) {
					LyncObserverData d = new LyncObserverData();
					d.act = LyncObserverAction.Log;
					d.logtext = "Failed to start handling call when modified ex: " + ex.Message;
					d.loglevel = MessageType.MESSAGE_FATAL;
					sq_.Enqueue(d); signal_.Set();
				}
			}
		}
		
		private void handleConversation(Conversation c)
		{
			IList<Participant> participants = c.Participants;
			// the following is to prevent handling of a conversation with more than 2 participants
			// like .. a conference call or something
			if (participants.Count < 3) {
				// With one participant that one is used even if it is self; with two, the second
				// is used when the first is self.
				Participant p = participants[0];
				if (p.IsSelf && participants.Count > 1) {p = participants[1];}

				ContactEndpoint ep = p.Modalities[ModalityTypes.AudioVideo].Endpoint;
				string lyncuser = string.Empty;
				string epuri = ep.Uri;
				string paruri = p.Contact.Uri;
				string firstname = p.Contact.GetContactInformation(ContactInformationType.FirstName) as string;
				string lastname = p.Contact.GetContactInformation(ContactInformationType.LastName) as string;
				string lyncname = p.Contact.GetContactInformation(ContactInformationType.DisplayName) as string;
				// resolve the uri of the connect.. we need a number
				if (!epuri.Contains(constAt_)) {
					// A URI without '@' is used as the number as it stands, e.g. tel:+123.
					lyncuser = epuri;
				} else if (!paruri.Contains(constAt_)) {
					lyncuser = paruri;
				} else {
					// Stays None when the contact reports no availability, and activity then stays
					// empty.
					ContactAvailability avail = ContactAvailability.None;
					string activity = string.Empty;
					object o = p.Contact.GetContactInformation(ContactInformationType.Availability);
					if (o != null) {
						avail = (ContactAvailability)o;
						// determine activity
						activity = p.Contact.GetContactInformation(ContactInformationType.Activity) as string;
					}
					
					if (needsPhoneResolving(avail, activity)) {
						lyncuser = resolvePhoneNumber(p.Contact);
					}
				}
				
				string num = lyncuser;
				// Text from a ';' onward is dropped only when dchar > 0. Example:
				// "TEL:+4930%2312;phone-context=x" becomes "TEL:+4930%2312", then "+4930%2312",
				// then "+4930#12".
				int dchar = lyncuser.IndexOf(";");
				// try tel:+123;ext="ID"?(confid) => +123
				if (dchar > 0) { num = lyncuser.Substring(0, dchar); }

				// try to change/remove something first
				num = num.ToLower().Replace("tel:", "");
				num = num.Replace("%23", "#");

				// If the number is supplied, trigger
				if (!String.IsNullOrEmpty(num.Trim())) {
					
					// terminate the lync conversation
					c.End();
					
					// Built only after c.End(); carries the cleaned number with the contact URI
					// and names.
					LyncObserverData d = new LyncObserverData();
					d.act = LyncObserverAction.Call;
					d.number = num;
					d.uri = paruri;
					d.firstName = firstname;
					d.lastName = lastname;
					d.displayName = lyncname;
					sq_.Enqueue(d); signal_.Set();
				} else {
					// Queued at info level when no number was found, such as for an address-only
					// contact whose presence is not in the list.
					LyncObserverData d = new LyncObserverData();
					d.act = LyncObserverAction.Log;
					d.logtext = "Failed to get number for call: " + epuri + " / " + paruri;
					d.loglevel = MessageType.MESSAGE_INFO;
					sq_.Enqueue(d); signal_.Set();
				}
			}
		}
		
		private bool needsPhoneResolving(ContactAvailability avail, string activityid)
		{
			bool res = false;
			
			try
			{
				// AutomaticAway also matches when only Away is listed: a contact that is Away with
				// activity "Away" converts to AutomaticAway and still triggers a lookup. Any
				// exception leaves the result false.
				Availability a = LyncPresenceHelper.convertToAvailability(avail, activityid);
				if (callPresencesList_.Contains(a)
				    || (a == Availability.AutomaticAway && callPresencesList_.Contains(Availability.Away))) 
				{
					res = true;
				}
				
			} catch (Exception) {
			}
			
			return res;
		}
		
		private string resolvePhoneNumber(Contact contact)
		{
			string res = string.Empty;
			try {
				// -1 marks that no endpoint has been chosen yet.
				ContactEndpointType prio = (ContactEndpointType)(-1);
				
				List<object> phoneObjList = contact.GetContactInformation(ContactInformationType.ContactEndpoints) as List<object>;
				for (int i = 0; i < phoneObjList.Count; i++) 
				{
					ContactEndpoint cep = phoneObjList[i] as ContactEndpoint;
					if (!String.IsNullOrEmpty(cep.Uri)) {
						// Among non-empty URIs without '@', the lowest type value wins; choosing a
						// WorkPhone ends the search, so later entries are not considered.
						if (prio == (ContactEndpointType)(-1) || cep.Type < prio) {
							if (!cep.Uri.Contains(constAt_)) {
								prio = cep.Type;
								res = cep.Uri;
								if (prio == ContactEndpointType.WorkPhone) {
									break;
								}
							}
						}
					}
				}

			}
			catch (Exception ec)
			{
				// The log is queued and whatever res already held is returned, possibly a number
				// chosen before the exception.
				LyncObserverData d = new LyncObserverData();
				d.act = LyncObserverAction.Log;
				d.logtext = "Failed to acquire phones for contact ex: " + ec.Message;
				d.loglevel = MessageType.MESSAGE_ERROR;
				sq_.Enqueue(d); signal_.Set();
			}
			
			return res;
		}
	}
	
}
