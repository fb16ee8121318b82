/*
 * Base for one FTP exchange. Run stores the session context, clears any earlier error and calls
 * the subclass's Execute. Execute reports failure by returning false with Error set rather than by
 * throwing. TransferData runs the whole data transfer: open the data connection, send the request,
 * copy the bytes, then read the closing reply.
 */
namespace MELVALOR.Net.Command
{
	/// <summary>
	/// 1つのFTPコマンドとその応答を扱うクラスの基本クラス
	/// </summary>
	internal abstract class FtpCommand
	{
		protected FtpContext context;
		protected FtpResponse response;
		protected FtpError error;

		/// <summary>ログオンしていないと送れないコマンドか</summary>
		public virtual bool IsAuthenticationRequired
		{
			get{return	false;}
		}

		/// <summary>失敗したときの例外</summary>
		public FtpError Error
		{
			get{return	error;}
		}

		/// <summary>一覧のキャッシュにあるファイルの時刻</summary>
		protected FileDates FileDates
		{
			get{return	context.FileDates;}
		}

		/// <summary>コマンドを実行する</summary>
		/// <returns>成功したか。失敗したときはErrorに例外がある。</returns>
		public bool Run(FtpContext context)
		{
			this.context=context;
			error=null;

			return Execute();
		}

		protected abstract bool Execute();

		/// <summary>要求を送り、応答を受け取る</summary>
		/// <param name="request">送る要求。nullなら応答を受け取るだけ。</param>
		/// <returns>応答があったか</returns>
		protected bool Receive(string request)
		{
			response=context.Send(request);

			return response.Code!=ReplyCode.Timeout;
		}

		/// <summary>データ接続を開いて要求を送り、バッファとの間でデータを送受信する</summary>
		/// <param name="sending">バッファからサーバーへ送るならtrue、サーバーから受け取るならfalse</param>
		/// <param name="failure">データの送受信に失敗したときのメッセージ</param>
		/// <returns>成功したか。失敗したときはerrorに例外がある。</returns>
		protected bool TransferData(string request,ConnectionModes connectionMode,System.IO.Stream buffer,bool sending,string failure)
		{
			// The data connection is set up before the request is sent, because PORT or PASV must
			// come before the command that uses it.
			DataConnection.DataChannel channel=context.OpenData(connectionMode,out error);

			if(channel==null)return false;

			try
			{
				Receive(request);

				if(response.Code!=ReplyCode.FileStatusOk&&response.Code!=ReplyCode.DataConnectionAlreadyOpen)
				{
					error=new FtpError(response,request);
					return false;
				}

				System.IO.Stream data=context.AcceptData(channel);
				if(sending)context.Copy(buffer,data,true);
				else context.Copy(data,buffer,false);
			}
			catch(System.Exception exception)
			{
				// Only network, TLS and disposal failures become a failed result; this includes a
				// CloseData called from another thread. After the data side is closed, the
				// server's reply to the broken transfer is read so the control connection stays in
				// step.
				if(!(exception is System.IO.IOException||exception is System.Net.Sockets.SocketException||exception is System.ObjectDisposedException||exception is System.Security.Authentication.AuthenticationException))throw;

				context.CloseData();
				Receive(null);
				error=new FtpError(response,request,failure+exception.Message);
				return false;
			}
			finally
			{
				context.CloseData();
			}

			response=context.ReceiveTransferEnd();

			if(response.Code!=ReplyCode.ClosingDataConnection&&response.Code!=ReplyCode.FileActionOk)
			{
				error=new FtpError(response,request);
				return false;
			}

			return true;
		}
	}
}
