using System;
using System.Windows.Forms;
using App.Files2;
using App.Resources;

namespace Progress
{
	/// <summary>
	/// 処理結果のリストに表示する項目です。
	/// </summary>
	internal partial class TransferListItem : ListViewItem
	{
		/// <summary>
		/// 項目が表すファイルの情報。
		/// </summary> 
		private FileNode _Element;

		private long _preSize;

		/// <summary>
		/// 項目を指定して初期化
		/// </summary>
		/// <param name="command">値。</param>
		public TransferListItem( FileNode command )
		{
			_Element = command;
			_preSize = 0;
		}

		#region Delegate

		/// <summary>
		/// 項目の情報を更新します。
		/// </summary>
		/// <param name="ImageIndex">状態を表すイメージ。</param>
		/// <param name="comment">結果</param>
		/// <param name="connection">処理した接続</param>
		/// <param name="length">サイズ</param>
		private void UpdateItem( ImageLists.ExecutionIcon ImageIndex, string comment, string connection, string length )
		{
			this.StateImageIndex	= (int)ImageIndex;
			SetColumnText( Stage.Comment, comment );
			SetColumnText( Stage.Connect, connection );
			if( length != null )
			{
				SetColumnText( Stage.Length, length );
			}
		}

		private delegate void ItemUpdater( ImageLists.ExecutionIcon ImageIndex, string comment, string connection, string length);

		#endregion

	}
}
