/*
 * Event data for one logged FTP exchange: whether it was a sent command or a received reply, its
 * text, and when it was created.
 */
using System;

namespace MELVALOR.Net
{
	/// <summary>
	/// ログに残すメッセージの種類
	/// </summary>
	public enum MessageTypes
	{
		/// <summary>送信したコマンド</summary>
		Command,
		/// <summary>受信したレスポンス</summary>
		Response
	}

	/// <summary>
	/// 送受信したメッセージ
	/// </summary>
	public class MessageArgs : EventArgs
	{
		private MessageTypes type;
		private string message;
		private DateTime date;

		public MessageTypes Type
		{
			get{return	type;}
		}

		public string Message
		{
			get{return	message;}
		}

		public DateTime Date
		{
			get{return	date;}
		}

		public MessageArgs(MessageTypes type,string message)
		{
			this.type=type;
			this.message=message;
			// This is local time at construction, not when the log is read.
			date=DateTime.Now;
		}
	}
}
