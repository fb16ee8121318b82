/*
 * Exception for a failed FTP command whose message shows the request and the server's reply text,
 * and which keeps the reply in Response.
 */
using System;

namespace MELVALOR.Net
{
	/// <summary>
	/// コマンドが失敗したときの例外
	/// </summary>
	internal class FtpError : Exception
	{
		private FtpResponse response;

		/// <summary>失敗したときの応答</summary>
		public FtpResponse Response
		{
			get{return	response;}
		}

		public FtpError(FtpResponse response,string request,string message):base(message+"\r\n"+Describe(response,request))
		{
			this.response=response;
		}

		public FtpError(FtpResponse response,string request):base(Describe(response,request))
		{
			this.response=response;
		}

		private static string Describe(FtpResponse response,string request)
		{
			// パスワードは表示しない
			if(request.StartsWith("PASS "))request="PASS";

			// A null response or null text gives the fixed no-reply marker, and the line breaks at
			// the end of the reply are trimmed.
			return "> "+request+"\r\n"+(response==null||response.Text==null?"(応答なし)":response.Text.TrimEnd());
		}
	}
}
