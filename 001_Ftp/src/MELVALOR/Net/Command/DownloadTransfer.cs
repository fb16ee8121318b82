using System.IO;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// データ転送を行うコマンド
	/// </summary>
	internal partial class DownloadTransfer : FtpCommand
	{
		public DownloadTransfer(FtpContext context,RemotePath path)
		{
			this.context=context;
				
			// Downloaded data is collected in memory rather than written straight to a file.
			buffer=new MemoryStream();
			
			remotePath=path;
		}
	}
}
