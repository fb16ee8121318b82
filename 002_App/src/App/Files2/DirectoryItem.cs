/*
 * Deletes a directory tree on the FTP server in two passes. On its first Execute an item lists the
 * directory, makes a DeleteFileItem for each file and a DirectoryItem for each subdirectory and,
 * if anything was found, adds a second DirectoryItem for the same directory that shares the
 * entries list. These become its Children. The second item's IsRunning stays false until every
 * entry reports IsFinished; when it runs it deletes the emptied directory unless IsHidden, from
 * the checker's KeepsDirectory, says to keep it. A non-empty subdirectory raises ChildAdded with
 * its own deferred item, and the parent adds that item to the shared list, so the parent also
 * waits for deeper levels. The list is locked whenever it is read or extended.
 */
using System;
using System.Collections.Generic;
using MELVALOR.IO;
using MELVALOR.Net;
// ディレクトリ情報

namespace App.Files2
{
	// ディレクトリ
	partial class DirectoryItem : FileNode
	{
		// 対象のディレクトリ
		private DirectoryInfo directory;
		// 中身の処理の一覧 (中身を処理した後にこのディレクトリを処理する項目と共有する)
		private List<FileNode> entries;
		// このディレクトリの処理状態
		private FileNode.ItemStatus status;
		// サブフォルダの情報を取得したときのイベントのサイン
		private delegate void ChildAddedEventHandler( object sender, ChildAddedEventArgs e );

		// サブフォルダの情報を取得したときのイベント
		private event ChildAddedEventHandler ChildAdded;
		// サブフォルダの情報を取得したときのイベントを発行する
		private void OnChildAdded( ChildAddedEventArgs e )
		{
			// Only a DirectoryItem created as a child inside Execute has a subscriber, namely its
			// parent's HandleChildAdded. A top-level item raises nothing.
			if( ChildAdded != null )
			{
				ChildAdded( this, e );
			}
		}

		#region "public override Connections.Attributes Options"
		// オブジェクトの種別
		public override Connections.Attributes Options
		{
			get
			{
				return Connections.Attributes.Delete;
			}
		}
		#endregion

		#region "public override bool IsDirectory"
		// ファイルかどうか
		public override bool IsDirectory
		{
			get
			{
				// 指定されたパスがディレクトリだったときのデータなのでファイルではない
				return false;
			}
		}
		#endregion

		#region "public override bool IsReadOnly"
		// サイズの計算が必要かどうか
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region "public override long Size"
		// オブジェクトのサイズ
		public override long Size
		{
			get
			{
				return 0L;
			}
		}
		#endregion

		#region "public override bool IsRunning"
		// 処理を始めてよいかどうか
		public override bool IsRunning
		{
			get
			{
				// 中身を処理した後の項目は、中身がすべて終わるまで待つ
				if( entries == null )
				{
					// A null list means this item has not listed its contents yet, so it may run
					// now.
					return true;
				}
				// HandleChildAdded adds to this same list under the same lock, so reading and
				// adding never overlap.
				lock( entries )
				{
					foreach( FileNode entry in entries )
					{
						// A single unfinished entry holds the directory back; with three entries
						// of which two are finished, the result is false.
						if( entry.IsFinished == false )
						{
							return false;
						}
					}
				}
				return true;
			}
		}
		#endregion

		#region "public override string Description"
		// オブジェクトのパス
		public override string Description
		{
			get
			{
				return directory.FullName;
			}
		}
		#endregion

		#region "public override bool IsPaused"
		// サイズの再計算が必要かどうか
		public override bool IsPaused
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region "public override long TotalBytes"
		// オブジェクトのサイズ
		public override long TotalBytes
		{
			get
			{
				return 0L;
			}
		}
		#endregion

		#region "public DirectoryItem( DirectoryInfo _dir, Sync.OverwriteChecker _checker )"
		// コンストラクタ
		/// <param name="_dir">ディレクトリ情報</param>
		/// <param name="_checker">情報</param>
		public DirectoryItem( DirectoryInfo _dir, Sync.OverwriteChecker _checker ) : base( _checker )
		{
			// 情報を設定する
			directory = _dir;

			// メモリを解放する
			entries = null;
		}
		#endregion


		// オブジェクト情報

		#region "public override string FullPath"
		// このディレクトリのディレクトリ
		public override string FullPath
		{
			// Maps the parent directory to a local path, not the directory itself.
			get
			{
				// 親ディレクトリを表示する
				return base.Checker.Settings.ToLocalPath( directory.Parent );
			}
		}
		#endregion

		#region "public override string Name"
		// このディレクトリパス
		public override string Name
		{
			get
			{
				return "";
			}
		}
		#endregion

		#region "public override MELVALOR.IO.FileSystemInfo RemoteInfo"
		// MELVALOR.IO.FileSystemInfo
		public override MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get
			{
				return directory;
			}
		}
		#endregion

		#region "public override System.IO.FileSystemInfo LocalInfo"
		// System.IO.FileSystemInfo
		public override System.IO.FileSystemInfo LocalInfo
		{
			get
			{
				// ディレクトリに裏側は存在しない
				return null;
			}
		}
		#endregion

		#region "public override string DisplayName"
		// エントリ名
		public override string DisplayName
		{
			get
			{
				return directory.Name;
			}
		}
		#endregion

		#region "public override FileNode.ItemKind Kind"
		// このディレクトリの種別
		public override FileNode.ItemKind Kind
		{
			get
			{
				return FileNode.ItemKind.Directory;
			}
		}
		#endregion


		#region "public override FileNode.ItemStatus Status"
		// このディレクトリの処理状態
		public override FileNode.ItemStatus Status
		{
			get
			{
				return status;
			}
		}
		#endregion

		#region "public override FileNode.ItemStatus Access"
		// このディレクトリのサイズの処理状態
		public override FileNode.ItemStatus Access
		{
			get
			{
				return FileNode.ItemStatus.Removed;
			}
		}
		#endregion

		#region "public override bool IsHidden"
		// このディレクトリを残すかどうか
		public override bool IsHidden
		{
			get
			{
				// The checker decides from its settings whether this directory is kept. False
				// means an empty directory is removed from the server.
				return base.Checker.KeepsDirectory( this.directory );
			}
		}
		#endregion


		// サブフォルダの情報を取得したときのイベント
		#region "private void HandleChildAdded( object _sender, ChildAddedEventArgs e )"
		// サブフォルダの情報を受け取る
		/// <param name="_sender">イベント発行元</param>
		/// <param name="e">送信された情報</param>
		private void HandleChildAdded( Object _sender, ChildAddedEventArgs e )
		{
			// リストの要素数を増やす
			lock( entries )
			{
				// On a first-pass item entries is the same list object its deferred item holds, so
				// a subdirectory's deferred item added here also makes this directory's deferred
				// delete wait for it.
				entries.Add( e.Item );
			}
		}
		#endregion


		// 処理中の情報を取得する
		#region "protected override void Execute( FtpClient _ftp_info )"
		// オブジェクトを取得する
		/// <param name="_ftp_info">FTPクライアントから</param>
		protected override void Execute( FtpClient _ftp_info )
		{
			// FtpClient が違うとディレクトリの情報がとれない
			if( this.directory.FtpClient != _ftp_info )
			{
				// The directory is rebound to the connection passed to Execute, as DeleteFileItem
				// does, so listing and deleting go over that connection.
				this.directory = new DirectoryInfo( _ftp_info, this.directory.FullName );
			}

			// リストがない
			if( entries == null )
			{
				// リストを作る
				List<FileNode> list = new List<FileNode>();

				// このディレクトリにいるファイルを列挙する
				foreach( FileInfo file in this.directory.GetFiles() )
				{
					// MELVALOR.FileInfo の情報が取れた
					list.Add( new DeleteFileItem( file, base.Checker ) );
				}

				// このディレクトリにいるサブフォルダを列挙する
				DirectoryItem child;
				// Files go into the list before subdirectories. Each child subscribes this item's
				// handler, so it can report its deferred item once it has listed its own contents.
				foreach( DirectoryInfo subdirectory in this.directory.GetDirectories() )
				{
					// MELVALOR.DirectoryInfo の情報が取れた
					child = new DirectoryItem( subdirectory, base.Checker );
					list.Add( child );

					// サブフォルダの情報を取得したら、このディレクトリにも記憶させるイベントを登録する
					child.ChildAdded += new ChildAddedEventHandler( this.HandleChildAdded );
				}

				// コンテナを作成する
				entries = new List<FileNode>( list );

				// サブフォルダとファイルがカラ
				if( entries.Count == 0 )
				{
					// 空ディレクトリであり -- 残さない設定なので削除する
					if( this.IsHidden == false )
					{
						// Reached only when the listing found no files and no subdirectories.
						this.directory.Delete( false );
						Prefix = "ディレクトリを削除しました。";
						Children = new FileNode[] {};
						status = FileNode.ItemStatus.Removed;
					}
					else
					{
						// 残す設定
						Prefix = "ディレクトリ情報を取得しました。";
						Children = new FileNode[] {};
						status = FileNode.ItemStatus.Listed;

					}
				}
				// 非カラ
				else
				{
					// 中身を処理した後にこのディレクトリを処理する情報を作成する
					DirectoryItem self = new DirectoryItem( this.directory, base.Checker );
					// self goes into list but not into entries, which was copied before this, so
					// the deferred item never waits on itself.
					self.entries = entries;
					list.Add( self );

					// 作成したコンテナを設定する
					Children = list.ToArray();

					// 成功通知
					Prefix = "ディレクトリ情報を取得しました。";
					// After this, ChildAdded passes self to the parent, whose deferred item then
					// also waits for this directory's deferred delete.
					status = FileNode.ItemStatus.Listed;

					// サブフォルダの情報を取得したイベントを発行する
					this.OnChildAdded( new ChildAddedEventArgs( self ) );
				}
			}
			// 中身は処理済み
			else
			{
				// 残さない
				if( this.IsHidden == false )
				{
					// 削除する
					this.directory.Delete( false );
					// This branch runs only for a deferred item, after IsRunning has found all its
					// entries finished; the directory is deleted unless it is kept.
					Prefix = "ディレクトリを削除しました。";
					Children = new FileNode[] {};
					status = FileNode.ItemStatus.Removed;
				}
				else
				{
					// 残す設定
					Prefix = "ディレクトリ情報を取得しました。";
					Children = new FileNode[] {};
					status = FileNode.ItemStatus.Listed;
				}
			}
		}
		#endregion
		#region "public override void Discard()"
		/// <summary>
		/// 処理を取り消す
		/// </summary>
		public override void Discard()
		{
			// このクラスは使用しないが、使用するクラスのためにここに書く
		}
		#endregion

		// サブフォルダの情報を取得したときの情報
		private partial class ChildAddedEventArgs
		{
			// 中身を処理した後に処理する項目
			public readonly DirectoryItem Item;

			public ChildAddedEventArgs( DirectoryItem _item )
			{
				Item = _item;
			}
		}
	}
}
