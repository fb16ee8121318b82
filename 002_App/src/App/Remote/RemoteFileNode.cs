namespace App.Remote
{
	/// <summary>
	/// サーバー上のファイル情報を保持した項目
	/// </summary>
	internal abstract class RemoteFileNode : App.Listing2.FileNode
	{
		public abstract MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get;
		}

		public RemoteFileNode( App.Encoding.FtpSiteSettings owner ) : base( owner )
		{
		}
	}
}
