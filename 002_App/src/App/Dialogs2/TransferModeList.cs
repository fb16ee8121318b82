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

				// Starts empty so RefreshItems works before any entries are supplied.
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
				_list.Items.Clear();

				foreach( FtpSettings __li_ in _entries ) {
						_list.Items.Add( new TransferModeListItem( __li_ ) );
				}
		}

		//最初に第2列の長さを右端いっぱいになるように設定しておく。ここだけは＿Loadではダメだった。
		private void OnListResize( object sender , System.EventArgs e )
		{
				// Keeps the name column filling the width the mode column leaves, minus 5 pixels
				// so nothing spills past the edge.
				_fileNameColumn.Width = _list.Width - _modeColumn.Width - 5;
		}

		//削除ボタンが押されたときの処理
		private void OnRemoveClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;

				// One confirmation covers all selected rows; anything but Yes leaves the list
				// untouched.
				DialogResult __rt_ = MessageBox.Show( this , "選択している情報を削除します。" , "削除の確認" , MessageBoxButtons.YesNo , MessageBoxIcon.Information );
				if( __rt_ != DialogResult.Yes ) return;

				foreach( TransferModeListItem __li_ in _list.SelectedItems ) {
						__li_.IsActive = false;
						_list.Items.Remove( __li_ );
				}
		}

		//上の項目と交換する
		private void OnUpClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// Top-down walk moves each selected row up once; a selected top row stops the move
				// for all.
				for( int __i_ = 0 ; __i_ < _list.Items.Count ; ++__i_ ) {

						TransferModeListItem __data_ = ( TransferModeListItem )_list.Items[ __i_ ];
						if( !__data_.Selected ) continue;
						if( __data_.Index == 0 ) return;//一番上の行のとき

						int __ind_ = __data_.Index - 1;
						__data_.Remove();
						_list.Items.Insert( __ind_ , __data_ );
						__data_.Selected = true;

				}
		}

		//下の項目と交換する
		private void OnDownClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// Bottom-up walk moves each selected row down once; a selected last row stops the
				// move for all.
				for( int __i_ = _list.Items.Count - 1 ; 0 <= __i_ ; __i_-- ) {

						TransferModeListItem __data_ = ( TransferModeListItem )_list.Items[ __i_ ];
						if( !__data_.Selected ) continue;
						if( __data_.Index == _list.Items.Count - 1 ) return;//一番下の行のとき

						int __ind_ = __data_.Index + 1;
						__data_.Remove();
						_list.Items.Insert( __ind_ , __data_ );
						__data_.Selected = true;

				}
		}

		//選択項目が変更されたら、選択行にして、それ以外をすべてDefaultListItemに変更する
		private void OnSelectedIndexChanged( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// The first selected row becomes the only active row.
				TransferModeListItem __item_ = ( TransferModeListItem )_list.SelectedItems[ 0 ];

				foreach( TransferModeListItem __di_ in _list.Items ) {
						__di_.IsActive = __di_ == __item_;
				}
		}

		private List<FtpSettings> _entries;

		//リスト項目クラス
		private partial class TransferModeListItem : System.Windows.Forms.ListViewItem
		{
				public readonly FtpSettings Entry;
				private System.Windows.Forms.ComboBox _combo;

				public TransferModeListItem( FtpSettings data_ )
				{
						_combo = new ComboBox();
						_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						_combo.Items.AddRange( new object[] {
																	"Ascii",
																	"Binary"} );
						_combo.Font = new System.Drawing.Font( Font.FontFamily , 9F );
						_combo.Visible = false;

						Entry = data_;
						Text = data_.Pattern;
						SubItems.Add( data_.TransferName );
						SelectCurrentMode();
				}

				private void SelectCurrentMode()
				{
						for( int __i_ = 0 ; __i_ < _combo.Items.Count ; ++__i_ ) {
								// The second column holds the entry's TransferName; if it matches
								// neither "Ascii" nor "Binary", the first entry is selected.
								if( ( ( string )_combo.Items[ __i_ ] ).Equals( SubItems[ 1 ].Text ) ) {
										_combo.SelectedIndex = __i_;
										return;
								}
						}

						_combo.SelectedIndex = 0;
				}

		}



	}
}
