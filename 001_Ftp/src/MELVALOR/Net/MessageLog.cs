/*
 * Queues logged messages from the communicating thread; Add enqueues and then raises MessageNew,
 * and readers drain the queue with Eof and Dequeue.
 */
using System;
using System.Collections;

namespace MELVALOR.Net
{
	/// <summary>
	/// 送受信したメッセージを順に溜めるキュー
	/// </summary>
	/// <remarks>メッセージは通信中のスレッドから追加される。</remarks>
	public class MessageLog
	{
		private Queue messages=Queue.Synchronized(new Queue());

		/// <summary>メッセージが追加された</summary>
		public event EventHandler MessageNew;

		public bool Eof()
		{
			return messages.Count==0;
		}

		public MessageArgs Dequeue()
		{
			// Throws InvalidOperationException on an empty queue, so check Eof first.
			return (MessageArgs)messages.Dequeue();
		}

		internal void Add(MessageArgs message)
		{
			messages.Enqueue(message);

			if(MessageNew!=null)MessageNew(this,EventArgs.Empty);
		}
	}
}
