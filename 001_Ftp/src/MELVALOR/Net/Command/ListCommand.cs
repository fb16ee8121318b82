/*
 * Waits for a server reply without sending a request and keeps that reply's text. If no reply
 * arrives, a timeout error is reported.
 */
namespace MELVALOR.Net.Command
{
	/// <summary>
	/// サーバーからのレスポンスを受信するコマンド
	/// </summary>
	internal partial class ListCommand : FtpCommand
	{
		private string responseText;

		/// <summary>受信したレスポンスの本文</summary>
		public string ResponseText
		{
			get{return	responseText;}
		}

		public ListCommand()
		{
		}

		protected override bool Execute()
		{
			if(base.Receive(null))
			{
				responseText=response.Text;
				// A reply whose text is null still returns false, but error is not set.
				return responseText!=null;
			}

			error=new FtpError(response,string.Empty,"サーバーからのレスポンスがありませんでした。\r\n"+
			"通信はタイムアウトしました。");
			return false;
		}
	}
}
