using System;
using System.IO;
using MELVALOR.PathString;
using MELVALOR.Net.DataConnection;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// データ転送を行うコマンド
	/// </summary>
	internal partial class DownloadTransfer : FtpCommand
	{
		private MemoryStream buffer;
		private RemotePath remotePath;
		private string verb="RETR";
		private ConnectionModes connectionMode=ConnectionModes.Default;

		/// <summary>受信したデータ</summary>
		public MemoryStream Buffer
		{
			get{return	buffer;}
		}

		/// <summary>送るコマンド。RETRのほか、一覧を取るLISTやNLSTとそのオプション。</summary>
		public string Verb
		{
			get{return	verb;}
			set{verb=value;}
		}

		public ConnectionModes ConnectionMode
		{
			get{return	connectionMode;}
			set{connectionMode=value;}
		}

		public DownloadTransfer(FtpContext context,RemotePath path)
		{
			this.context=context;
				
			// Downloaded data is collected in memory rather than written straight to a file.
			buffer=new MemoryStream();
			
			remotePath=path;
		}

		protected override bool Execute()
		{
			// パスがなければ現在のフォルダを対象にする
			string request=verb;

			if(remotePath!=null)request+=" "+(remotePath.Kind==PathKind.Relative?remotePath.Name:remotePath.FullName);

			DataChannel channel=context.OpenData(connectionMode,out error);

			if(channel==null)return false;

			try
			{
				Receive(request);

				if(response.Code!=ReplyCode.FileStatusOk&&response.Code!=ReplyCode.DataConnectionAlreadyOpen)
				{
					error=new FtpError(response,request);
					return false;
				}

				context.Copy(context.AcceptData(channel),buffer,false);
			}
			catch(Exception exception)
			{
				if(!(exception is IOException||exception is System.Net.Sockets.SocketException||exception is ObjectDisposedException||exception is System.Security.Authentication.AuthenticationException))throw;

				context.CloseData();
				Receive(null);
				error=new FtpError(response,request,"データの受信に失敗しました。"+exception.Message);
				return false;
			}
			finally
			{
				context.CloseData();
			}

			Receive(null);

			if(response.Code!=ReplyCode.ClosingDataConnection&&response.Code!=ReplyCode.FileActionOk)
			{
				error=new FtpError(response,request);
				return false;
			}

			buffer.Position=0;

			return true;
		}
	}
}
