/*
 * Wraps a drag-and-drop data object so that FTP items can be dropped into Windows as files. The
 * constructor creates a new folder under the system temp path and sets the FileDrop data to the
 * paths the items will have there. It then starts the DragOperation that fills that folder and
 * stores the operation in the data under its type. Every IDataObject member passes straight
 * through to the wrapped object, except GetDataPresent(string, bool): for one specific format it
 * polls every 100 ms until the operation reports IsFinished, and only then passes the call on.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Windows.Forms;

// ローカル側の Windows 操作

namespace App.Remote
{
	// ローカル側の Windows 操作
	partial class FileDropDataObject : System.Windows.Forms.IDataObject
	{
		// D&Dするファイルの情報
		private MELVALOR.IO.FileSystemInfo[] items;
		// 元のD&Dデータ
		private System.Windows.Forms.IDataObject baseData;
		// ファイルを受け取る一時フォルダ
		private System.IO.DirectoryInfo tempDirectory;
		// D&Dするファイルの転送情報
		private DragOperation operation;

		#region "public FileDropDataObject( MELVALOR.IO.FileSystemInfo[] _info, System.Windows.Forms.IDataObject _base_data_object, DragOperation _operation )"
		// コンストラクタ
		/// <param name="_info">D&Dするファイルの情報</param>
		/// <param name="_base_data_object">D&Dデータ</param>
		/// <param name="_operation">D&Dするファイルの転送情報</param>
		public FileDropDataObject( MELVALOR.IO.FileSystemInfo[] _info, System.Windows.Forms.IDataObject _base_data_object, DragOperation _operation )
		{
			// 指定された情報を設定する
			this.items = _info;
			this.baseData = _base_data_object;

			// 一時ディレクトリの名前を作る
			string tempName = "mm" + System.DateTime.Now.ToString( "yyyyMMddHHmmss" ) + System.Environment.TickCount.ToString();

			// 指定ファイルをコピーするディレクトリを作成する
			this.tempDirectory = new System.IO.DirectoryInfo( System.IO.Path.GetTempPath() + Config.AppConstants.SystemSeparator + tempName );
			// The folder name combines mm, the current time to the second and
			// Environment.TickCount, so two drags in the same second still get different folders
			// when their tick counts differ.
			tempDirectory.Create();
			System.Collections.ArrayList paths = new System.Collections.ArrayList();
			foreach( MELVALOR.IO.FileSystemInfo _file in this.items )
			{
				// Each path is an item's name directly inside the temp folder; the files are not
				// there yet when these paths are set as the FileDrop data.
				paths.Add( tempDirectory.FullName + Config.AppConstants.SystemSeparator + _file.Name );
			}

			// ファイルドロップのデータをコピー先に変更する
			// システムが読む
			this.baseData.SetData( System.Windows.Forms.DataFormats.FileDrop, (string[])paths.ToArray( typeof( System.String ) ) );

			// 転送情報にコピー先を設定する
			this.operation = _operation;
			// StartProcessing is given the temporary folder and later fills it. IsFinished tells when
			// it has finished.
			this.operation.StartProcessing( this.items, tempDirectory );

			// 転送情報を保存データに設定する
			this.baseData.SetData( typeof( DragOperation ), this.operation );
		}
		#endregion


		#region "public bool GetDataPresent( Type format )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <returns>保存データ</returns>
		public bool GetDataPresent( Type format ) { return this.baseData.GetDataPresent( format ); }
		#endregion

		#region "bool System.Windows.Forms.IDataObject.GetDataPresent( string format )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <returns>保存データ</returns>
		bool IDataObject.GetDataPresent( string format )
		{
			return this.baseData.GetDataPresent( format );
		}
		#endregion

		#region "bool System.Windows.Forms.IDataObject.GetDataPresent( string format, bool autoConvert )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <param name="autoConvert">自動変換を行う</param>
		/// <returns>保存データ</returns>
		bool IDataObject.GetDataPresent( string format, bool autoConvert )
		{
			// 指定の形式のときは、FTPからの受け取りの準備完了まで待つ
			if( format == "Format0" )
			{
				// Polls on the calling thread and returns only after IsFinished is true; every
				// other format returns at once.
				while( operation.IsFinished == false )
				{
					System.Threading.Thread.Sleep( 100 );
				}
			}

			return this.baseData.GetDataPresent( format, autoConvert );
		}
		#endregion
		// 保存データ

		#region "public object GetData( Type format )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <returns>保存データ</returns>
		public object GetData( Type format ) { return this.baseData.GetData( format ); }
		#endregion

		#region "object System.Windows.Forms.IDataObject.GetData( string format )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <returns>保存データ</returns>
		object System.Windows.Forms.IDataObject.GetData( string format ) { return this.baseData.GetData( format ); }
		#endregion

		#region "object System.Windows.Forms.IDataObject.GetData( string format, bool autoConvert )"
		// マネージャの保存データを取得する
		/// <param name="format">保存データの型</param>
		/// <param name="autoConvert">自動変換を行う</param>
		/// <returns>保存データ</returns>
		object System.Windows.Forms.IDataObject.GetData( string format, bool autoConvert ) { return this.baseData.GetData( format, autoConvert ); }
		#endregion
		// 初期値

		#region "public string[] GetFormats()"
		// 利用可能な保存データを取得する
		/// <returns>保存データ</returns>
		public string[] GetFormats() { return this.baseData.GetFormats(); }
		#endregion

		#region "string[] System.Windows.Forms.IDataObject.GetFormats( bool autoConvert )"
		// 利用可能な保存データを取得する
		/// <param name="autoConvert">自動変換を行う</param>
		/// <returns>保存データ</returns>
		string[] IDataObject.GetFormats( bool autoConvert ) { return this.baseData.GetFormats( autoConvert ); }
		#endregion
		// 保存データ

		#region "public void SetData( object data )"
		// 保存データを設定する
		/// <param name="data">データ</param>
		public void SetData( object data ) { this.baseData.SetData( data ); }
		#endregion

		#region "void System.Windows.Forms.IDataObject.SetData( Type format, object data )"
		// 保存データを設定する
		/// <param name="format">保存データの型</param>
		/// <param name="data">データ</param>
		void IDataObject.SetData( Type format, object data ) { this.baseData.SetData( format, data ); }
		#endregion

		#region "void System.Windows.Forms.IDataObject.SetData( string format, object data )"
		// 保存データを設定する
		/// <param name="format">保存データの型</param>
		/// <param name="data">データ</param>
		void IDataObject.SetData( string format, object data ) { this.baseData.SetData( format, data ); }
		#endregion

		#region "void System.Windows.Forms.IDataObject.SetData( string format, bool autoConvert, object data )"
		// 保存データを設定する
		/// <param name="format">保存データの型</param>
		/// <param name="autoConvert">自動変換を行う</param>
		/// <param name="data">データ</param>
		void IDataObject.SetData( string format, bool autoConvert, object data ) { this.baseData.SetData( format, autoConvert, data ); }
		#endregion
	}
}
