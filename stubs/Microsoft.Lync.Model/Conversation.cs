// Stand-in for the Lync client SDK, which no registry serves: it stores what the host hands it and
// raises the client's events; it decides nothing.
using System;
using System.Collections.Generic;
using Microsoft.Lync.Model.Conversation.AudioVideo;

namespace Microsoft.Lync.Model.Conversation
{
	public enum ModalityTypes { AudioVideo }
	public enum ModalityState { Disconnected, Notified }

	public class ConversationManagerEventArgs : EventArgs
	{
		public Conversation Conversation { get; set; }
	}

	public class ModalityStateChangedEventArgs : EventArgs { }

	public class ConversationManager
	{
		public event EventHandler<ConversationManagerEventArgs> ConversationAdded;
		/// <summary>
		/// The host's part: an incoming conversation reaches the client.
		/// </summary>
		public void AddIncoming(Conversation c)
		{
			ConversationAdded?.Invoke(this, new ConversationManagerEventArgs { Conversation = c });
		}
	}

	public class Modality
	{
		public ModalityState State { get; private set; }
		public Conversation Conversation { get; set; }
		public ContactEndpoint Endpoint { get; set; }
		public event EventHandler<ModalityStateChangedEventArgs> ModalityStateChanged;
		/// <summary>
		/// The host's part: the modality's state changes.
		/// </summary>
		public void ChangeState(ModalityState state)
		{
			State = state;
			ModalityStateChanged?.Invoke(this, new ModalityStateChangedEventArgs());
		}
	}

	public class Participant
	{
		public Participant(bool isSelf, Contact contact, string endpointUri)
		{
			IsSelf = isSelf;
			Contact = contact;
			Modalities[ModalityTypes.AudioVideo] = new AVModality { Endpoint = new ContactEndpoint(endpointUri, ContactEndpointType.WorkPhone) };
		}
		public bool IsSelf { get; }
		public Contact Contact { get; }
		public Dictionary<ModalityTypes, Modality> Modalities { get; } = new Dictionary<ModalityTypes, Modality>();
	}

	public class Conversation
	{
		public Conversation(params Participant[] participants)
		{
			Participants = participants;
			Modalities[ModalityTypes.AudioVideo] = new AVModality { Conversation = this };
		}
		public IList<Participant> Participants { get; }
		public Dictionary<ModalityTypes, Modality> Modalities { get; } = new Dictionary<ModalityTypes, Modality>();
		/// <summary>
		/// The host's part: whether End() was called.
		/// </summary>
		public bool Ended { get; private set; }
		public void End() { Ended = true; }
	}
}

namespace Microsoft.Lync.Model.Conversation.AudioVideo
{
	public class AVModality : Modality { }
}
