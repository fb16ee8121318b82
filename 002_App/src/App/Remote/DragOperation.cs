/*
 * Receives dropped files into a local folder through a second SyncSession that uses the given
 * session's settings. StartProcessing stores the files and the folder, builds the drop session and
 * starts a background thread that registers a ListingBuilder for them. Execute waits for that
 * thread and then starts the transfer. TransferFinished sets the flag behind IsFinished, after
 * which Execute does nothing.
 */
using System;
using App.Session;
using Sync;
namespace App.Remote
{
	/// <summary>
	/// ドロップされたファイルを非同期に処理するクラス。
	/// </summary>
	internal partial class DragOperation
	{
		/// <summary>
		/// ドロップされたファイルの情報を参照します。
		/// </summary>
		MELVALOR.IO.FileSystemInfo[] _FileSystemInfos;

		/// <summary>
		/// 作成物を格納するフォルダの情報を参照します。
		/// </summary>
		System.IO.DirectoryInfo _DropDirectoryInfo;

		SyncSession _Session;

		/// <summary>
		/// ドロップされたファイルを一時フォルダに受け取るセッション（接続は元のセッションとは別）。
		/// </summary>
		SyncSession _DropSession;

		/// <summary>
		/// 非同期実行のスレッドを格納するクラス。
		/// </summary>
		System.Threading.Thread _DropThread;

		/// <summary>
		/// 正常にフォルダの処理ができたか
		/// </summary>
		bool _IsDropProcessSucceed;

		/// <summary>
		/// 正常にフォルダの処理ができたか
		/// </summary>
		public bool IsFinished 
		{
			get 
			{
				// This is true only after the drop session has raised TransferFinished.
				return _IsDropProcessSucceed;
			}
		}

		public DragOperation( SyncSession session )
		{
			_Session = session;
			_IsDropProcessSucceed = false;
		}
		
		/// <summary>
		/// Runs at garbage collection and deletes the drop folder with everything in it.
		/// </summary>
		~DragOperation()
		{
			if( _DropDirectoryInfo != null )
			{
				// A folder already removed, or a file in it still open, is left as it is: a
				// finalizer must not throw.
				try { _DropDirectoryInfo.Delete( true ); }
				catch( System.IO.IOException ) { }
			}
		}

		/// <summary>
		/// ドロップ処理を初期化して開始します。
		/// </summary>
		/// <param name="data">ドロップされたファイル。</param>
		/// <param name="dropDirectoryInfo">作成物を格納するフォルダ。</param>
		public void StartProcessing( MELVALOR.IO.FileSystemInfo[] data , System.IO.DirectoryInfo dropDirectoryInfo )
		{
			_FileSystemInfos = data;
			_DropDirectoryInfo = dropDirectoryInfo;
			_DropSession = new SyncSession();
			// The ListingBuilder in DropProcess also reads the settings from the main session, so
			// the listing and the transfer follow the same configuration.
			_DropSession.Settings = _Session.Settings;
			_DropSession.TransferFinished += new SyncSession.SessionDataHandler( EndProcess );
			_DropThread = new System.Threading.Thread( new System.Threading.ThreadStart( DropProcess ) );
			// A background thread does not keep the process alive if the application exits before
			// the preparation ends.
			_DropThread.IsBackground = true;
			_DropThread.Name = "ドロップ非同期処理";
			
			_DropThread.Start();
		}

		/// <summary>
		/// ドロップ処理を実行します（準備した受け取りを行い、終わるまで待ちます）。
		/// </summary>
		public void Execute()
		{
			// 受け取り済みの時は何もしない
			if( _IsDropProcessSucceed )
			{
				// Only a finished transfer stops a repeat, so Execute called again before
				// TransferFinished calls StartTransfer again.
				return;
			}
			// Join makes sure the ListingBuilder is in AccountStore before the transfer starts.
			// Execute before StartProcessing throws here because _DropThread is still null.
			_DropThread.Join();
			_DropSession.StartTransfer();
		}

		/// <summary>
		/// 非同期に、ドロップされたファイルを一時フォルダに受け取る処理を準備します。
		/// </summary>
		private void DropProcess()
		{
			_DropSession.AccountStore.Add( new App.Listing.ListingBuilder( _FileSystemInfos, _DropDirectoryInfo, _Session.Settings ) );
		}

		/// <summary>
		/// 処理完了イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EndProcess( object sender, System.EventArgs e)
		{
			// A new delegate with the same target and method is equal to the subscribed one, so
			// this removes it.
			_DropSession.TransferFinished -= new SyncSession.SessionDataHandler( EndProcess );
			_IsDropProcessSucceed = true;
		}
	}
}
