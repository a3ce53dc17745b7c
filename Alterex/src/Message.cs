/*
 * Message text tagged as incoming or outgoing.
 */
using System;

namespace Alterex {
	public enum MessageType {
		Incoming, Outgoing
	}

	public class Message {
		public MessageType Type { get; set; }
		public string Text { get; set; }
	} 
}
