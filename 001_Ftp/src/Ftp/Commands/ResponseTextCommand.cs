/*
 * Calls Receive with a null command and keeps the reply text. Execute fails if Receive fails or
 * the text is null.
 */
using MELVALOR.Net;
using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	internal partial class ResponseTextCommand : FtpCommand
	{
		public string ResponseText { get{return responseText;} }

		public ResponseTextCommand() : base() {}

		protected override bool Execute()
		{
			if(base.Receive((string)null))
			{
				responseText = response.Text;
				// A null text fails without setting error.
				return responseText != null;
			}

			error = new
				FtpError(response, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
			return false;
		}
	}
}
