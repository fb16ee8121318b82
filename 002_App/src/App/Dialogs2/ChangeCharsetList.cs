/*
 * User control for editing an ordered list of file patterns, each paired with a character-encoding
 * choice, in a two-column ListView. Setting Items copies the settings and rebuilds the rows.
 * Reading Items builds new settings from the current rows, so it returns the rows as added,
 * removed, reordered and edited. Add, Remove, Up and Down buttons change the rows, label edits
 * normalize path separators, and selecting a row makes it the only active one.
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
	/// ChangeCharsetList の概要の説明です。
	/// </summary>
	public partial class ChangeCharsetList : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button _removeButton;
		private System.Windows.Forms.Button _addButton;
		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.ListView _list;
		private System.Windows.Forms.ColumnHeader _fileNameColumn;
		private System.Windows.Forms.ColumnHeader _charsetColumn;
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button _upButton;
		private System.Windows.Forms.Button _downButton;

		/// <summary>
		/// The setter copies the array, so later changes to the caller's array do not reach the
		/// list.
		/// </summary>
		public TextEncodingSetting[] Items { set {
						_entries = new List<TextEncodingSetting>( value );
						RefreshItems();
				}
				get {
						List<TextEncodingSetting> list = new List<TextEncodingSetting>();
						// Reads the ListView rows rather than _entries, which only hold what was
						// last assigned.
						foreach( CharsetListItem item in _list.Items ) {
								list.Add( new TextEncodingSetting( item.Text , item.Kind ) );
						}
						return list.ToArray();
				}
		}

		public string Caption { get { return _label.Text; }set { _label.Text = value; } }

		public ChangeCharsetList()
		{
				// このメソッドは、 
				// Windows.Forms コンポーネント デザイナをサポートするために必要です。 
				InitializeComponent();
				_entries = new List<TextEncodingSetting>();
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

		#region デザイナ サポートに必要なメソッドです。

		private void InitializeComponent()
		{
				this._removeButton = new System.Windows.Forms.Button();
				this._addButton = new System.Windows.Forms.Button();
				this._label = new System.Windows.Forms.Label();
				this._list = new System.Windows.Forms.ListView();
				this._fileNameColumn = new System.Windows.Forms.ColumnHeader();
				this._charsetColumn = new System.Windows.Forms.ColumnHeader();
				this._upButton = new System.Windows.Forms.Button();
				this._downButton = new System.Windows.Forms.Button();
				this.SuspendLayout();
				// 
				// _RemoveString
				// 
				this._removeButton.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
				this._removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._removeButton.Location = new System.Drawing.Point( 552, 16 );
				this._removeButton.Name = "_RemoveString";
				this._removeButton.Size = new System.Drawing.Size( 72, 24 );
				this._removeButton.TabIndex = 17;
				this._removeButton.Text = "削除";
				this._removeButton.Click += new System.EventHandler( this.OnRemoveClick );
				// 
				// _AddString
				// 
				this._addButton.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
				this._addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._addButton.Location = new System.Drawing.Point( 480, 16 );
				this._addButton.Name = "_AddString";
				this._addButton.Size = new System.Drawing.Size( 72, 24 );
				this._addButton.TabIndex = 16;
				this._addButton.Text = "追加";
				this._addButton.Click += new System.EventHandler( this.OnAddClick );
				// 
				// _ControlLabel
				// 
				this._label.Anchor = ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) );
				this._label.Location = new System.Drawing.Point( 0, 0 );
				this._label.Name = "_ControlLabel";
				this._label.Size = new System.Drawing.Size( 552, 24 );
				this._label.TabIndex = 19;
				this._label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
				// 
				// _List
				// 
				this._list.Anchor = ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) );
				this._list.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
																				this._fileNameColumn,
																				this._charsetColumn} );
				this._list.Font = new System.Drawing.Font( "ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
						( (byte)( 128 ) ) );
				this._list.FullRowSelect = true;
				this._list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
				this._list.HideSelection = false;
				this._list.LabelEdit = true;
				this._list.Location = new System.Drawing.Point( 16, 40 );
				this._list.Name = "_List";
				this._list.Size = new System.Drawing.Size( 584, 344 );
				this._list.TabIndex = 20;
				this._list.View = System.Windows.Forms.View.Details;
				this._list.Resize += new System.EventHandler( this.OnListResize );
				this._list.DoubleClick += new System.EventHandler( this.OnListDoubleClick );
				this._list.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler( this.OnAfterLabelEdit );
				this._list.SelectedIndexChanged += new System.EventHandler( this.OnSelectedIndexChanged );
				// 
				// _FileName
				// 
				this._fileNameColumn.Text = "ファイル／フォルダ名またはフルパス";
				this._fileNameColumn.Width = 437;
				// 
				// _ConvertChars
				// 
				this._charsetColumn.Text = "変更する文字コード";
				this._charsetColumn.Width = 142;
				// 
				// _Up
				// 
				this._upButton.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
				this._upButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._upButton.Location = new System.Drawing.Point( 600, 56 );
				this._upButton.Name = "_Up";
				this._upButton.Size = new System.Drawing.Size( 24, 24 );
				this._upButton.TabIndex = 21;
				this._upButton.Text = "↑";
				this._upButton.Click += new System.EventHandler( this.OnUpClick );
				// 
				// _Down
				// 
				this._downButton.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
				this._downButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._downButton.Location = new System.Drawing.Point( 600, 80 );
				this._downButton.Name = "_Down";
				this._downButton.Size = new System.Drawing.Size( 24, 24 );
				this._downButton.TabIndex = 22;
				this._downButton.Text = "↓";
				this._downButton.Click += new System.EventHandler( this.OnDownClick );
				// 
				// ChangeCharsetList
				// 
				this.Controls.Add( this._downButton );
				this.Controls.Add( this._upButton );
				this.Controls.Add( this._list );
				this.Controls.Add( this._removeButton );
				this.Controls.Add( this._addButton );
				this.Controls.Add( this._label );
				this.Name = "ChangeCharsetList";
				this.Size = new System.Drawing.Size( 624, 384 );
				this.ResumeLayout( false );
		}
		#endregion

		//リスト全体を再描画する。
		public void RefreshItems()
		{
				_list.Items.Clear();

				foreach( TextEncodingSetting entry in _entries ) {
						_list.Items.Add( new CharsetListItem( entry ) );
				}
		}

		private List<TextEncodingSetting> _entries;

		//最初に第2列の長さを右端いっぱいになるように設定しておく。ここだけは＿Loadではダメだった。
		private void OnListResize( object sender , System.EventArgs e )
		{
				// Column one takes the width left after column two and a 5-pixel margin; a
				// 584-pixel list with a 142-pixel second column gives 437.
				_fileNameColumn.Width = _list.Width - _charsetColumn.Width - 5;
		}

		//新規追加ボタンを押すと呼ばれる
		//新設した項目を編集状態にしておく。
		private void OnAddClick( object sender , System.EventArgs e )
		{
				// New rows start as the pattern "*.*" with no conversion and go straight into label edit,
				// so the user types the pattern at once.
				CharsetListItem item = new CharsetListItem( new TextEncodingSetting( "*.*" , TextEncodingSetting.EncodingKind.None ) );
				_list.Items.Add( item );
				item.Selected = true;
				item.BeginEdit();
		}

		private void OnListDoubleClick( object sender , System.EventArgs e )
		{
		}

		//削除ボタンが押されたときの処理
		private void OnRemoveClick( object sender , System.EventArgs e )
		{
				// Nothing happens without a selection, and the user must answer Yes before any row
				// is removed.
				if( _list.SelectedItems.Count == 0 ) return;

				if( MessageBox.Show( this , "選択している情報を削除します。" , "削除の確認" , MessageBoxButtons.YesNo , MessageBoxIcon.Information ) != DialogResult.Yes ) return;

				foreach( CharsetListItem item in _list.SelectedItems ) {
						// Each row is deactivated before it is removed from the list.
						item.IsActive = false;
						_list.Items.Remove( item );
				}
		}

		//ラベル編集終了時に
		private void OnAfterLabelEdit( object sender , System.Windows.Forms.LabelEditEventArgs e )
		{
				if( e.Label == null || e.Label.Length == 0 ) {
						//新規作成時に、Escキーで編集中止すると、空の項目ができてしまうので
						e.CancelEdit = true;
						return;
				}

				//ここで変換
				string label = e.Label.Replace( AppConstants.SystemSeparator , AppConstants.RemoteSeparator );

				//先頭にCutDirがなければ、足しておく。
				if( label.IndexOf( AppConstants.RemoteSeparator ) != -1 && label[0] != AppConstants.RemoteSeparator ) {
						// Only labels that contain a separator are forced to start with one; a
						// plain pattern such as *.txt is kept as typed.
						label = AppConstants.RemoteSeparator.ToString() + label;
				}

				// When normalization changed the text, the row text is set directly and the edit
				// canceled, so the ListView keeps the normalized text instead of the typed one;
				// unchanged labels are accepted as typed.
				if( !e.Label.Equals( label ) ) {
						//ラベルを文字列変換したものに変更する。
						_list.Items[ e.Item ].Text = label;

						//編集は中止し、表示だけを文字列変換したものにしている。
						e.CancelEdit = true;
				}
		}

		//上の項目と交換する
		private void OnUpClick( object sender , System.EventArgs e )
		{
				if( _list.SelectedItems.Count == 0 ) return;//何も選択されていないと戻る

				// Walks top to bottom so that a block of selected rows each moves up one in turn;
				// if a selected row is already at the top the method returns, so nothing moves
				// when row 0 is selected.
				for( int i = 0 ; i < _list.Items.Count ; i++ ) {

						CharsetListItem item = ( CharsetListItem )_list.Items[ i ];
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

				// Walks bottom to top for the same reason, and returns at once when a selected row
				// is already last.
				for( int i = _list.Items.Count - 1 ; 0 <= i ; i-- ) {

						CharsetListItem item = ( CharsetListItem )_list.Items[ i ];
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

				// Only the first selected row becomes active; every other row, including other
				// selected rows, is deactivated.
				CharsetListItem selected = ( CharsetListItem )_list.SelectedItems[ 0 ];

				foreach( CharsetListItem item in _list.Items ) {
						item.IsActive = item == selected;
				}
		}

		//リスト項目クラス
		private partial class CharsetListItem : System.Windows.Forms.ListViewItem
		{
				private const string ShiftJisText = "Shift-JIS";
				private const string JisText = "JIS";
				private const string EucText = "EUC";
				private const string Utf8Text = "UTF-8";
				private const string NoConversionText = "変換しない";

				public readonly TextEncodingSetting Entry;
				private System.Windows.Forms.ComboBox _combo;

				public CharsetListItem( TextEncodingSetting entry )
				{
						_combo = new ComboBox();
						_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						// The five choices; SelectCurrentCharset matches the second-column text
						// against these exact strings.
						_combo.Items.AddRange( new object[] {
																	ShiftJisText,
																	JisText,
																	EucText,
																	Utf8Text,
																	NoConversionText} );
						// The combo starts hidden; IsActive shows it over the second column while
						// the row is selected.
						_combo.Font = new System.Drawing.Font( Font.FontFamily , 9F );
						_combo.Visible = false;

						Entry = entry;
						Text = entry.Pattern;
						// The second column must exist before SelectCurrentCharset runs, because
						// that method reads SubItems[1].
						SubItems.Add( GetCharsetText() );
						SelectCurrentCharset();
				}

				private void SelectCurrentCharset()
				{
						for( int i = 0 ; i < _combo.Items.Count ; ++i ) {
								if( ( ( string )_combo.Items[ i ] ).Equals( SubItems[ 1 ].Text ) ) {
										_combo.SelectedIndex = i;
										return;
								}
						}

						// Text that matches no choice selects index 0, the Shift-JIS entry.
						_combo.SelectedIndex = 0;
				}

		}

	}
}
