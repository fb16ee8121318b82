namespace App.Entries
{
	/// <summary>
	/// ローカルファイルを表現する項目。
	/// </summary>
	internal abstract class FileEntryNode : App.Listing2.FileNode
	{
		public abstract System.IO.FileSystemInfo Info
		{
			get;
		}

		public FileEntryNode( App.Encoding.FtpSiteSettings owner ) : base( owner )
		{
		}
	}
}
