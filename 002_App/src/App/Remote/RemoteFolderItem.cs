/*
 * Represents an FTP server directory as a node in a tree whose children load when it is expanded,
 * in the same way as the local folder node. ExpandNode fetches the directory and file listings and
 * detaches and removes children that are no longer listed. It skips the . and .. entries, adds
 * nodes for new folders and files and updates existing ones, reloading child folders that were
 * already loaded. Before a reload, LoadChildren calls ListCacheRefresh on the folder's connection.
 * FindNode walks the loaded subtree by full path, ignoring trailing remote separators, and
 * CreateNewFolder picks the first free NewFolder name.
 */
using System;
using System.IO;
using MELVALOR.IO;
using FtpClient = MELVALOR.Net.FtpClient;

// ディレクトリ情報

namespace App.Remote
{
	partial class RemoteFolderItem : RemoteFileNode
	{
		// 対象のフォルダ
		private MELVALOR.IO.DirectoryInfo folder;

		/// <summary>
		/// サーバーのフォルダの項目を作る。expanded が true の時は、一覧に加えた時に子を表示する（ルート）。
		/// </summary>
		public RemoteFolderItem( MELVALOR.IO.DirectoryInfo directory, bool expanded, App.Encoding.FtpSiteSettings site ) : base( site )
		{
			this.folder = directory;
			if( expanded )
			{
				// Only a root created with expanded true loads its listing at once; ExpandNode
				// builds child folders with expanded false.
				this.Expand();
			}
		}

		#region 子の項目
		/// <summary>
		/// 指定したフォルダの項目を、読み込んである項目から探す。無い場合は null。
		/// </summary>
		public RemoteFileNode FindNode( MELVALOR.IO.DirectoryInfo directory )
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
		public RemoteFileNode FindNode( MELVALOR.IO.FileInfo file )
		{
			return FindEntry( file.FullName, false );
		}

		private RemoteFileNode FindEntry( string path, bool isDirectory )
		{
			foreach( RemoteFileNode child in this.Children )
			{
				if( child.IsDirectory == isDirectory && SamePath( child.RemoteInfo.FullName, path ) )
				{
					return child;
				}
				RemoteFolderItem sub = child as RemoteFolderItem;
				if( sub != null )
				{
					RemoteFileNode found = sub.FindEntry( path, isDirectory );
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
			// The comparison is exact after trailing remote separators are trimmed, so /www/
			// matches /www but /WWW does not.
			return string.Equals( left.TrimEnd( Config.AppConstants.RemoteSeparator ), right.TrimEnd( Config.AppConstants.RemoteSeparator ) );
		}

		private RemoteFileNode FindChild( string name, bool isDirectory )
		{
			foreach( RemoteFileNode child in this.Children )
			{
				if( child.IsDirectory == isDirectory && child.RemoteInfo.Name == name )
				{
					return child;
				}
			}
			return null;
		}

		// サーバーのフォルダの一覧を子の項目に合わせる。読み込み済みの子のフォルダは読み込み直す。
		protected override void ExpandNode()
		{
			MELVALOR.IO.DirectoryInfo[] directories = this.folder.GetDirectories();
			MELVALOR.IO.FileInfo[] files = this.folder.GetFiles();

			// 無くなった項目を取り除く
			foreach( App.Items.ListItem item in this.Children.SnapshotItems() )
			{
				RemoteFileNode node = (RemoteFileNode)item;
				bool exists = false;
				// A child stays only if the new listing has an entry of its own kind with the same
				// name.
				foreach( MELVALOR.IO.FileSystemInfo info in node.IsDirectory ? (MELVALOR.IO.FileSystemInfo[])directories : files )
				{
					if( info.Name == node.RemoteInfo.Name )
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

			foreach( MELVALOR.IO.DirectoryInfo directory in directories )
			{
				// 自分と親を表す名前は項目にしない
				if( directory.Name == "." || directory.Name == ".." )
				{
					// A listing can include . and .. as directories; skipping them keeps a folder
					// from turning up as its own child or its parent's.
					continue;
				}
				RemoteFolderItem node = (RemoteFolderItem)FindChild( directory.Name, true );
				if( node == null )
				{
					this.Children.Add( new RemoteFolderItem( directory, false, this.account ) );
				}
				else
				{
					// Unlike the local version, every existing child folder takes the new
					// DirectoryInfo; loaded ones reload, and unloaded ones only update their
					// label.
					node.folder = directory;
					if( node.isLoaded )
					{
						node.Reload();
					}
					else
					{
						node.UpdateLabel();
					}
				}
			}
			foreach( MELVALOR.IO.FileInfo file in files )
			{
				// An existing file node is kept and given the new FileInfo through Update instead
				// of being replaced.
				RemoteFile node = (RemoteFile)FindChild( file.Name, false );
				if( node == null )
				{
					this.Children.Add( new RemoteFile( file, this.account ) );
				}
				else
				{
					node.Update( file );
				}
			}
		}

		// 読み込み直す前に、接続が持つ一覧の控えを捨てる
		protected override void LoadChildren()
		{
			this.folder.FtpClient.ListCacheRefresh();
		}

		protected override void ClearChildren()
		{
			foreach( RemoteFileNode child in this.Children )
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
			// Unlike the local version, no folder data is re-read here; only the label is updated.
			this.UpdateLabel();
		}

		// 子を捨てて読み込み直す
		public override void Rebuild()
		{
			ClearChildren();
			this.isLoaded = false;
			RefreshNode();
		}
		#endregion

		#region "public override MELVALOR.IO.FileSystemInfo RemoteInfo"
		public override MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get
			{
				return folder;
			}
		}
		#endregion

		#region "public MELVALOR.IO.DirectoryInfo Folder"
		public MELVALOR.IO.DirectoryInfo Folder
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
				return this.folder.Name;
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
				return this.folder.LastWriteTime;
			}
		}
		#endregion

		#region "public override bool IsDirectory"
		// ディレクトリかどうか
		public override bool IsDirectory
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override Listing2.FileNode Root"
		// ボリュームコントロール
		public override Listing2.FileNode Root
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region "public override bool IsVisible"
		// 「ファイル」-「プロパティ」ダイアログを表示することができるかどうか
		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public MELVALOR.IO.DirectoryInfo CreateNewFolder( )"
		// 新しいフォルダを作成する
		public MELVALOR.IO.DirectoryInfo CreateNewFolder()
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
				// Names are tried in the order NewFolder, NewFolder1, NewFolder2 and so on, each
				// checked with GetDirectories(name) until nothing comes back.
				name = "NewFolder" + counter.ToString();
			}

			// CreateSubdirectory is given the full path made from this folder's path, the remote
			// separator and the new name, and Children is not updated here.
			return this.folder.CreateSubdirectory( this.folder.FullName + Config.AppConstants.RemoteSeparator + name );
		}
		#endregion
	}
}
