/*
 * Sends a download or listing command (RETR by default) over a data connection and collects the
 * received bytes in an in-memory buffer. The caller may change Verb and ConnectionMode before
 * execution. After a successful Execute the buffer is rewound, so Buffer can be read from its
 * first byte.
 */
using System.IO;
using MELVALOR.PathString;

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
				
			buffer=new MemoryStream();
			
			remotePath=path;
		}

		protected override bool Execute()
		{
			// パスがなければ現在のフォルダを対象にする
			string request=verb;

			// With a null path the bare verb is sent, so the server acts on its current directory.
			// A relative path sends only Name, and any other path sends FullName.
			if(remotePath!=null)request+=" "+(remotePath.Kind==PathKind.Relative?remotePath.Name:remotePath.FullName);

			if(!TransferData(request,connectionMode,buffer,false,"データの受信に失敗しました。"))return false;

			// Rewinding happens only on success; after a failed transfer the buffer position is
			// left as the transfer left it.
			buffer.Position=0;

			return true;
		}
	}
}
