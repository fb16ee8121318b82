/*
 * Holds one server reply as a code and its full text; ClearText discards the text, and GetMessage
 * returns it with the code prefix stripped from each line.
 */
using System.IO;

namespace MELVALOR.Net
{
	/// <summary>
	/// サーバーからの1つの応答
	/// </summary>
	internal class FtpResponse
	{
		private ReplyCode code;
		private string text;

		public ReplyCode Code
		{
			get{return	code;}
		}

		/// <summary>応答の全ての行。応答がなければnull。</summary>
		public string Text
		{
			get{return	text;}
		}

		public FtpResponse(ReplyCode code,string text)
		{
			this.code=code;
			this.text=text;
		}

		/// <summary>応答を読み終えたものとし、本文を捨てる</summary>
		public void ClearText()
		{
			text=null;
		}

		/// <summary>応答コードを除いた本文</summary>
		public string GetMessage(ReplyCode code)
		{
			if(text==null)return string.Empty;

			StringReader reader=new StringReader(text);
			string prefix=((int)code).ToString();
			string message=string.Empty;
			string line;

			while((line=reader.ReadLine())!=null)
			{
				if(message.Length!=0)message+="\r\n";

				// Drops the code and the one character after it, so "250-Start" becomes "Start"
				// and "250 Done" becomes "Done"; a line that is only "250" is kept whole.
				message+=line.StartsWith(prefix)&&line.Length>prefix.Length?line.Substring(prefix.Length+1):line;
			}

			return message;
		}
	}
}
