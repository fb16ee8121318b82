/*
 * User control listing file patterns, each with an FTP transfer mode, in a two-column ListView.
 * RefreshItems rebuilds the rows from the stored settings list. Remove, Up and Down edit the rows,
 * and selecting a row marks it as the only active one. Each row keeps a hidden combo with the two
 * mode names, preselected from the row's mode text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using App.Config;
using App.Encoding;

namespace App.Dialogs2
{
	/// <summary>
	/// ChangeBinaryModeList の概要の説明です。
	/// </summary>
	public partial class TransferModeList : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button _removeButton;
		private System.Windows.Forms.Button _addButton;
		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.ListView _list;
		private System.Windows.Forms.ColumnHeader _fileNameColumn;
		private System.Windows.Forms.ColumnHeader _modeColumn;
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button _upButton;
		private System.Windows.Forms.Button _downButton;

		public TransferModeList()
		{
			// このメソッドは、 
			// Windows.Forms コンポーネント デザイナをサポートするために必要です。 
				InitializeComponent();

				// Starts empty, so RefreshItems shows no rows until entries are added.
				_entries = new List<FtpSettings>();
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//リスト全体を再描画する。
		public void RefreshItems()
		{
				// Clears and recreates every row, discarding any row edits not stored in the
				// entries.
				_list.Items.Clear();

				foreach( FtpSettings entry in _entries ) {
						_list.Items.Add( new TransferModeListItem( entry ) );
				}
		}

		//最初に第2列の長さを右端いっぱいになるように設定しておく。ここだけは＿Loadではダメだった。
		private void OnListResize( object sender , System.EventArgs e )
		{
				// Column one fills the list width minus the mode column and a 5-pixel margin.
				_fileNameColumn.Width = _list.Width - _modeColumn.Width - 5;
		}

		//削除ボタンが押されたときの処理
		private void OnRemoveClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;

				if( MessageBox.Show( this , "選択している情報を削除します。" , "削除の確認" , MessageBoxButtons.YesNo , MessageBoxIcon.Information ) != DialogResult.Yes ) return;

				// After a Yes confirmation, each selected row is deactivated and then removed.
				foreach( TransferModeListItem item in _list.SelectedItems ) {
						item.IsActive = false;
						_list.Items.Remove( item );
				}
		}

		//上の項目と交換する
		private void OnUpClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// Top to bottom so that adjacent selected rows move up together; a selected row
				// already at the top stops the whole move.
				for( int i = 0 ; i < _list.Items.Count ; ++i ) {

						TransferModeListItem item = ( TransferModeListItem )_list.Items[ i ];
						if( !item.Selected ) continue;
						if( item.Index == 0 ) return;//一番上の行のとき

						int newIndex = item.Index - 1;
						item.Remove();
						_list.Items.Insert( newIndex , item );
						item.Selected = true;

				}
		}

		//下の項目と交換する
		private void OnDownClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// Bottom-to-top mirror of the up move; a selected row already last stops it.
				for( int i = _list.Items.Count - 1 ; 0 <= i ; i-- ) {

						TransferModeListItem item = ( TransferModeListItem )_list.Items[ i ];
						if( !item.Selected ) continue;
						if( item.Index == _list.Items.Count - 1 ) return;//一番下の行のとき

						int newIndex = item.Index + 1;
						item.Remove();
						_list.Items.Insert( newIndex , item );
						item.Selected = true;

				}
		}

		//選択項目が変更されたら、選択行にして、それ以外をすべてDefaultListItemに変更する
		private void OnSelectedIndexChanged( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				TransferModeListItem selected = ( TransferModeListItem )_list.SelectedItems[ 0 ];

				foreach( TransferModeListItem item in _list.Items ) {
						// Only the first selected row stays active; all others are deactivated.
						item.IsActive = item == selected;
				}
		}

		private List<FtpSettings> _entries;

		//リスト項目クラス
		private partial class TransferModeListItem : System.Windows.Forms.ListViewItem
		{
				public readonly FtpSettings Entry;
				private System.Windows.Forms.ComboBox _combo;

				public TransferModeListItem( FtpSettings entry )
				{
						_combo = new ComboBox();
						_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						_combo.Items.AddRange( new object[] {
																	FtpSettings.AsciiName,
																	FtpSettings.BinaryName} );
						_combo.Font = new System.Drawing.Font( Font.FontFamily , 9F );
						_combo.Visible = false;

						Entry = entry;
						Text = entry.Pattern;
						// The second column holds the entry's mode name, which SelectCurrentMode
						// matches against the two combo strings.
						SubItems.Add( entry.TransferName );
						SelectCurrentMode();
				}

				private void SelectCurrentMode()
				{
						for( int i = 0 ; i < _combo.Items.Count ; ++i ) {
								if( ( ( string )_combo.Items[ i ] ).Equals( SubItems[ 1 ].Text ) ) {
										_combo.SelectedIndex = i;
										return;
								}
						}

						// Text that matches neither name falls back to index 0, the ASCII name.
						_combo.SelectedIndex = 0;
				}

		}



	}
}
