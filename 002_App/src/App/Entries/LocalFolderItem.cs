/*
 * Represents a local folder as a node in a tree whose children load when it is expanded.
 * ExpandNode brings the children in line with the folder on disk: it detaches and removes nodes
 * whose entry is gone, adds nodes for new folders and files, re-reads existing files and reloads
 * child folders that were already loaded. FindNode searches the loaded subtree depth first by full
 * path, ignoring trailing separators. Rebuild clears the children, marks the node unloaded and
 * refreshes it. CreateNewFolder makes a subfolder with the first free NewFolder name.
 */
using System;
using System.IO;

// ローカル側のフォルダを管理する

namespace App.Entries
{
	partial class LocalFolderItem : FileEntryNode
	{
		// 対象のフォルダ
		private DirectoryInfo folder;

		/// <summary>
		/// フォルダの項目を作る。expanded が true の時は、一覧に加えた時に子を表示する（ルート）。
		/// </summary>
		public LocalFolderItem( DirectoryInfo directory, bool expanded, App.Encoding.FtpSiteSettings site ) : base( site )
		{
			this.folder = directory;
			if( expanded )
			{
				// Expanding here loads the root's children at once; ExpandNode builds child
				// folders with expanded false, so they wait until they are opened.
				this.Expand();
			}
		}

		/// <summary>
		/// 対象のフォルダ。
		/// </summary>
		public DirectoryInfo Folder
		{
			get
			{
				return folder;
			}
		}


		#region "public override FileSystemInfo Info"
		public override FileSystemInfo Info
		{
			get
			{
				return folder;
			}
		}
		#endregion

		#region "protected override string DisplayName"
		// ファイル名
		protected override string DisplayName
		{
			get
			{
				return folder.Name;
			}
		}
		#endregion

		#region "protected override long SizeBytes"
		// ファイルサイズ
		protected override long SizeBytes
		{
			get
			{
				return 0;
			}
		}
		#endregion

		#region "protected override DateTime ModifiedAt"
		// 最終更新日時
		protected override DateTime ModifiedAt
		{
			get
			{
				return folder.LastWriteTime;
			}
		}
		#endregion

		#region "public override bool IsDirectory { get; }"
		// ディレクトリかどうか
		public override bool IsDirectory
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override Listing2.FileNode Root { get; }"
		// ボリュームコントロール
		public override Listing2.FileNode Root
		{
			get
			{
				// Each folder node reports itself as Root and does not walk up to a parent.
				return this;
			}
		}
		#endregion

		#region "public override bool IsVisible { get; }"
		// 「ファイル」-「プロパティ」ダイアログを表示することができるかどうか
		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region 子の項目
		/// <summary>
		/// 指定したフォルダの項目を、読み込んである項目から探す。無い場合は null。
		/// </summary>
		public FileEntryNode FindNode( DirectoryInfo directory )
		{
			// The folder's own path is checked first, because this node is not among its own
			// children.
			if( SamePath( this.folder.FullName, directory.FullName ) )
			{
				return this;
			}
			return FindEntry( directory.FullName, true );
		}

		/// <summary>
		/// 指定したファイルの項目を、読み込んである項目から探す。無い場合は null。
		/// </summary>
		public FileEntryNode FindNode( FileInfo file )
		{
			return FindEntry( file.FullName, false );
		}

		private FileEntryNode FindEntry( string path, bool isDirectory )
		{
			foreach( FileEntryNode child in this.Children )
			{
				// Paths are compared with string.Equals, which is case-sensitive, after trailing
				// separators are trimmed, so C:\a\ matches C:\a but C:\A does not.
				if( child.IsDirectory == isDirectory && SamePath( child.Info.FullName, path ) )
				{
					return child;
				}
				// The search goes down only through children that are already in Children and are
				// LocalFolderItem nodes.
				LocalFolderItem sub = child as LocalFolderItem;
				if( sub != null )
				{
					FileEntryNode found = sub.FindEntry( path, isDirectory );
					if( found != null )
					{
						return found;
					}
				}
			}
			return null;
		}

		private static bool SamePath( string left, string right )
		{
			return string.Equals( left.TrimEnd( Path.DirectorySeparatorChar ), right.TrimEnd( Path.DirectorySeparatorChar ) );
		}

		private FileEntryNode FindChild( string name, bool isDirectory )
		{
			foreach( FileEntryNode child in this.Children )
			{
				// Checks direct children only and compares names exactly; unlike FindEntry it does
				// not recurse.
				if( child.IsDirectory == isDirectory && child.Info.Name == name )
				{
					return child;
				}
			}
			return null;
		}

		// フォルダの中身を子の項目に合わせる。読み込み済みの子のフォルダは読み込み直す。
		protected override void ExpandNode()
		{
			DirectoryInfo[] directories = this.folder.GetDirectories();
			FileInfo[] files = this.folder.GetFiles();

			// 無くなった項目を取り除く
			foreach( App.Items.ListItem item in this.Children.SnapshotItems() )
			{
				FileEntryNode node = (FileEntryNode)item;
				bool exists = false;
				// A node is kept only if an entry of the same kind and name still exists, so a
				// folder replaced by a file of the same name is removed here and added again below
				// as a file.
				foreach( FileSystemInfo info in node.IsDirectory ? (FileSystemInfo[])directories : files )
				{
					if( info.Name == node.Info.Name )
					{
						exists = true;
						break;
					}
				}
				if( ! exists )
				{
					node.Detach();
					this.Children.Remove( node );
				}
			}

			foreach( DirectoryInfo directory in directories )
			{
				LocalFolderItem node = (LocalFolderItem)FindChild( directory.Name, true );
				if( node == null )
				{
					this.Children.Add( new LocalFolderItem( directory, false, this.account ) );
				}
				else if( node.isLoaded )
				{
					// Only loaded child folders take the new DirectoryInfo and reload; an unloaded
					// one keeps its old DirectoryInfo.
					node.folder = directory;
					node.Reload();
				}
			}
			foreach( FileInfo file in files )
			{
				// Every existing child that is not a directory is cast to LocalFile, so this
				// relies on files always being added as LocalFile nodes.
				LocalFile node = (LocalFile)FindChild( file.Name, false );
				if( node == null )
				{
					this.Children.Add( new LocalFile( file, this.account ) );
				}
				else
				{
					// The existing node is kept; FileInfo.Refresh re-reads the file's attributes
					// before the label is updated from them.
					node.File.Refresh();
					node.UpdateLabel();
				}
			}
		}

		// 読み込み直す前に、フォルダの情報を更新する
		protected override void LoadChildren()
		{
			// Refreshing the cached DirectoryInfo first makes the reload use current folder data,
			// such as LastWriteTime.
			this.folder.Refresh();
		}

		protected override void ClearChildren()
		{
			foreach( FileEntryNode child in this.Children )
			{
				child.Detach();
			}
			this.Children.ClearAll();
		}

		protected override string GetKey()
		{
			return this.folder.FullName;
		}

		protected override void NotifyChanged( string name )
		{
			this.folder.Refresh();
			this.UpdateLabel();
		}

		// 子を捨てて読み込み直す
		public override void Rebuild()
		{
			ClearChildren();
			// isLoaded is reset after the children are cleared, so the folder counts as not loaded
			// when RefreshNode runs.
			this.isLoaded = false;
			RefreshNode();
		}
		#endregion

		#region "public DirectoryInfo CreateNewFolder()"
		public DirectoryInfo CreateNewFolder()
		{
			// この下で作成するディレクトリの名前を検索する
			string name = "NewFolder";

			// 重複を防ぐカウンタ
			int counter = 0;

			// ディレクトリが存在する限り
			while( this.folder.GetDirectories( name ).Length != 0 )
			{
				// 次に使用するディレクトリ名を作成する
				counter += 1;
				// Names are tried in the order NewFolder, NewFolder1, NewFolder2 and so on; if
				// NewFolder and NewFolder1 exist, the loop stops at NewFolder2.
				name = "NewFolder" + counter.ToString();
			}

			// Returns the DirectoryInfo of the new folder; Children is not updated here.
			return Directory.CreateDirectory( this.folder.FullName + Config.AppConstants.RemoteSeparator + name );
		}
		#endregion
	}
}
