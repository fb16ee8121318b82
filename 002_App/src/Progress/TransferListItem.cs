/*
 * List item for one FileNode in the result list. The constructor sets the name, local and remote
 * path columns. UpdateState maps the node's cancelled, finished, started or waiting state to a
 * state icon, a result text and, when changed, a formatted size. SetColumnText finds the column
 * whose header shows a given Stage, so cells land correctly whatever order the columns are in.
 */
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
			// 列の数だけ文字を用意する
			for( int i = 1 ; i < ResultColumnHeader.DefaultOrder.Length ; i++ )
			{
				this.SubItems.Add( string.Empty );
			}
			SetColumnText( Stage.Name, command.DisplayName );
			SetColumnText( Stage.Local, command.LocalInfo == null ? string.Empty : command.LocalInfo.FullName );
			SetColumnText( Stage.Remote, command.RemoteInfo == null ? string.Empty : command.RemoteInfo.FullName );
		}

		/// <summary>
		/// 処理の状態（待機中・実行中・終了・失敗）を表示に反映します。結果の列は、終了した処理ではその処理の
		/// 結果、失敗した処理では失敗の理由です。
		/// </summary>
		public void UpdateState()
		{
			LocalFileListView view = this.ListView as LocalFileListView;
			// When the item sits in a LocalFileListView whose UiControl needs invoking, the call
			// is reposted with BeginInvoke and returns at once. Otherwise the update runs on the
			// current thread.
			if( view != null && view.UiControl.InvokeRequired )
			{
				view.UiControl.BeginInvoke( new MethodInvoker( UpdateState ) );
				return;
			}
			string length = null;
			// _preSize holds the last size shown. The size column is rewritten only when Size
			// changes, such as 1234567 as 1,234,567 in the current culture. A size of 0 matches
			// the start value and leaves the column empty.
			if( _preSize != _Element.Size )
			{
				_preSize = _Element.Size;
				length = _preSize.ToString( "#,0" );
			}
			// Cancelled is checked before finished and started, so a cancelled node always shows
			// its Message with the cancel icon.
			if( _Element.IsCancelled )
			{
				UpdateItem( ImageLists.ExecutionIcon.Icon3, _Element.Message, string.Empty, length );
			}
			else if( _Element.IsFinished )
			{
				UpdateItem( ImageLists.ExecutionIcon.Icon2, _Element.Prefix, string.Empty, length );
			}
			else if( _Element.HasStarted )
			{
				UpdateItem( ImageLists.ExecutionIcon.Icon1, "処理中", string.Empty, length );
			}
			else
			{
				UpdateItem( ImageLists.ExecutionIcon.Icon0, "待機中", string.Empty, length );
			}
		}

		/// <summary>
		/// 列の文字を設定します。列は一覧の列の並び（ResultColumnHeader.column）で探します。
		/// </summary>
		private void SetColumnText( Stage column, string text )
		{
			// Before the item is added to a list, the Stage number itself is the cell index, as in
			// the constructor.
			int index = (int)column;
			if( this.ListView != null )
			{
				// Once in a list, the cell index is the position of the header showing this Stage,
				// and a Stage with no column is skipped.
				index = -1;
				for( int i = 0 ; i < this.ListView.Columns.Count ; i++ )
				{
					ResultColumnHeader header = this.ListView.Columns[ i ] as ResultColumnHeader;
					if( header != null && header.column == column )
					{
						index = i;
						break;
					}
				}
				if( index < 0 )
				{
					return;
				}
			}
			// An index past the item's cells is skipped.
			if( index < this.SubItems.Count )
			{
				this.SubItems[ index ].Text = text;
			}
		}

		#region Delegate

		/// <summary>
		/// 項目の情報を更新します。
		/// </summary>
		/// <param name="stateImage">状態を表すイメージ。</param>
		/// <param name="comment">結果</param>
		/// <param name="connection">処理した接続</param>
		/// <param name="length">サイズ</param>
		private void UpdateItem( ImageLists.ExecutionIcon stateImage, string comment, string connection, string length )
		{
			this.StateImageIndex	= (int)stateImage;
			SetColumnText( Stage.Comment, comment );
			// Every caller passes string.Empty, so the connection column is cleared on each
			// update.
			SetColumnText( Stage.Connect, connection );
			if( length != null )
			{
				SetColumnText( Stage.Length, length );
			}
		}

		private delegate void ItemUpdater( ImageLists.ExecutionIcon stateImage, string comment, string connection, string length);

		#endregion

	}
}
