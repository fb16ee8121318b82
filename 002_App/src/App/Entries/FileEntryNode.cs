/*
 * Provides a list node for a local file or folder whose Rename moves the entry to a new name
 * within the same parent folder, reporting failure as false instead of throwing.
 */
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

		public FileEntryNode( App.Encoding.FtpSiteSettings site ) : base( site )
		{
		}

		/// <summary>
		/// 同じフォルダの中で名前を変更する。変更できなかった場合は false を返す。
		/// </summary>
		public override bool Rename( string name )
		{
			if( string.IsNullOrEmpty( name ) || name == Info.Name )
			{
				return false;
			}
			// Trailing separators are trimmed first, so a folder path such as C:\a\b\ gives the
			// parent C:\a and not C:\a\b.
			string target = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( Info.FullName.TrimEnd( System.IO.Path.DirectorySeparatorChar ) ), name );
			try
			{
				if( Info is System.IO.FileInfo )
				{
					((System.IO.FileInfo)Info).MoveTo( target );
				}
				else
				{
					((System.IO.DirectoryInfo)Info).MoveTo( target );
				}
			}
			catch( System.IO.IOException )
			{
				return false;
			}
			catch( System.UnauthorizedAccessException )
			{
				return false;
			}
			return true;
		}
	}
}
