/*
 * Sends STOR for a remote path and uploads the in-memory buffer over a data connection. If a local
 * file path was given, that file is copied into the buffer first. Otherwise the data the caller
 * wrote into Buffer before execution is sent.
 */
using System.IO;
using MELVALOR.PathString;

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

			buffer=new MemoryStream();

			this.remotePath=remotePath;

			this.localPath=localPath;
		}

		protected override bool Execute()
		{
			// Unlike the download command, this dereferences remotePath without a null check.
			string request="STOR "+(remotePath.Kind==PathKind.Relative?remotePath.Name:remotePath.FullName);

			if(localPath!=null)
			{
				using(FileStream file=new FileStream(localPath,FileMode.Open,FileAccess.Read))
				{
					// CopyTo writes at the buffer's current position, so data the caller wrote
					// earlier stays ahead of the file's bytes.
					file.CopyTo(buffer);
				}
			}
			// Rewinding makes the transfer start from the first byte, whether the data was written
			// by the caller or copied from the file.
			buffer.Position=0;

			return TransferData(request,connectionMode,buffer,true,"データの送信に失敗しました。");
		}
	}
}
