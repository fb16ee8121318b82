using System;
using System.IO;
using MELVALOR.PathString;
using MELVALOR.Net.DataConnection;

namespace MELVALOR.Net.Command
{
    /// <summary>
    /// データ転送を行うコマンド
    /// </summary>
	internal partial class UploadTransfer : FtpCommand
	{
		private MemoryStream buffer;
		private RemotePath remotePath;
		private string localPath;
		private ConnectionModes connectionMode=ConnectionModes.Default;

		/// <summary>送信するデータ。ローカルのパスがなければ、これに書いたものを送る。</summary>
		public MemoryStream Buffer
		{
			get{return	buffer;}
		}

		public ConnectionModes ConnectionMode
		{
			get{return	connectionMode;}
			set{connectionMode=value;}
		}

		public UploadTransfer
		(
			FtpContext       context,
			string           localPath,
			RemotePath       remotePath
		)
		{
			this.context=context;

			// Data is staged in memory; the local path is kept separately as the source.
			buffer=new MemoryStream();

			this.remotePath=remotePath;

			this.localPath=localPath;
		}

		protected override bool Execute()
		{
			string request="STOR "+(remotePath.Kind==PathKind.Relative?remotePath.Name:remotePath.FullName);

			if(localPath!=null)
			{
				using(FileStream file=new FileStream(localPath,FileMode.Open,FileAccess.Read))
				{
					file.CopyTo(buffer);
				}
			}
			buffer.Position=0;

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

				context.Copy(buffer,context.AcceptData(channel),true);
			}
			catch(Exception exception)
			{
				if(!(exception is IOException||exception is System.Net.Sockets.SocketException||exception is ObjectDisposedException||exception is System.Security.Authentication.AuthenticationException))throw;

				context.CloseData();
				Receive(null);
				error=new FtpError(response,request,"データの送信に失敗しました。"+exception.Message);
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

			return true;
		}
	}
}
