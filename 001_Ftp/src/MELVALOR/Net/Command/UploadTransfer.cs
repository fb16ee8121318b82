using System.IO;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
    /// <summary>
    /// データ転送を行うコマンド
    /// </summary>
	internal partial class UploadTransfer : FtpCommand
	{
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
	}
}
