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

		DropSession _DropSession;

		/// <summary>
		/// 非同期実行のスレッドを格納するクラス。
		/// </summary>
		System.Threading.Thread _DropProcessermous;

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
				return _IsDropProcessSucceed;
			}
		}

		public DragOperation( SyncSession data )
		{
			_Session = data;
			_IsDropProcessSucceed = false;
		}
		
		~DragOperation()
		{
			if( _DropDirectoryInfo != null )
			{
				_DropDirectoryInfo.Delete( true );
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
			_DropProcessermous = new System.Threading.Thread( new System.Threading.ThreadStart( DropProcess ) );
			_DropProcessermous.IsBackground = true;
			_DropProcessermous.Name = "ドロップ非同期処理";
			
			_DropProcessermous.Start();
		}

		public void Refresh()
		{
			_DropSession.Run();
		}

		/// <summary>
		/// 処理完了イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EndProcess( object sender, System.EventArgs e)
		{
			_DropSession.End -= new System.EventHandler( EndProcess );
			_IsDropProcessSucceed = true;
		}
	}
}
