using System;
using System.Windows.Forms;
using System.Collections.Generic;

using App.Config;
using App.Encoding;

namespace App.Dialogs2
{
	public partial class TransferModeList
	{
		/// <summary>
		/// 行の一覧。設定すると行を作り直し、取得すると表示している行から作る。
		/// </summary>
		public FtpSettings[] Items { set {
						_entries = new List<FtpSettings>( value );
						RefreshItems();
				}
				get {
						List<FtpSettings> list = new List<FtpSettings>();
						foreach( TransferModeListItem item in _list.Items ) {
								list.Add( new FtpSettings( item.Text , item.SubItems[ 1 ].Text ) );
						}
						return list.ToArray();
				}
		}

		public string Caption { get { return _label.Text; }set { _label.Text = value; } }

		#region デザイナ サポートに必要なメソッドです。

		private void InitializeComponent()
		{
				this._removeButton = new System.Windows.Forms.Button();
				this._addButton = new System.Windows.Forms.Button();
				this._label = new System.Windows.Forms.Label();
				this._list = new System.Windows.Forms.ListView();
				this._fileNameColumn = new System.Windows.Forms.ColumnHeader();
				this._modeColumn = new System.Windows.Forms.ColumnHeader();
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
																				this._modeColumn} );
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
				this._list.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler( this.OnAfterLabelEdit );
				this._list.SelectedIndexChanged += new System.EventHandler( this.OnSelectedIndexChanged );
				// 
				// _FileName
				// 
				this._fileNameColumn.Text = "ファイル／フォルダ名またはフルパス";
				this._fileNameColumn.Width = 437;
				// 
				// _TransferMode
				// 
				this._modeColumn.Text = "転送モード";
				this._modeColumn.Width = 142;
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
				// ChangeBinaryModeList
				// 
				this.Controls.Add( this._downButton );
				this.Controls.Add( this._upButton );
				this.Controls.Add( this._list );
				this.Controls.Add( this._removeButton );
				this.Controls.Add( this._addButton );
				this.Controls.Add( this._label );
				this.Name = "ChangeBinaryModeList";
				this.Size = new System.Drawing.Size( 624, 384 );
				this.ResumeLayout( false );
		}
		#endregion

		//新規追加ボタンを押すと呼ばれる
		//新設した項目を編集状態にしておく。
		private void OnAddClick( object sender , System.EventArgs e )
		{
				TransferModeListItem item = new TransferModeListItem( new FtpSettings( "*.*" , FtpSettings.AsciiName ) );
				_list.Items.Add( item );
				item.Selected = true;
				item.BeginEdit();
		}

		//ラベル編集終了時に
		private void OnAfterLabelEdit( object sender , System.Windows.Forms.LabelEditEventArgs e )
		{
				if( e.Label == null || e.Label.Length == 0 ) {
						e.CancelEdit = true;
						return;
				}

				string label = e.Label.Replace( AppConstants.SystemSeparator , AppConstants.RemoteSeparator );
				if( label.IndexOf( AppConstants.RemoteSeparator ) != -1 && label[0] != AppConstants.RemoteSeparator ) {
						label = AppConstants.RemoteSeparator.ToString() + label;
				}

				if( !e.Label.Equals( label ) ) {
						_list.Items[ e.Item ].Text = label;
						e.CancelEdit = true;
				}
		}

		private partial class TransferModeListItem
		{
				/// <summary>
				/// 選択中の行では、2 列目の上に転送モードを選ぶコンボボックスを表示する。
				/// </summary>
				public bool IsActive
				{
					set {
							if( !value ) {
									if( _combo.Parent != null ) _combo.Parent.Controls.Remove( _combo );
									_combo.Visible = false;
									return;
							}
							if( ListView == null ) return;

							// The combo sits beside the list, over the row's second column.
							if( _combo.Parent == null ) {
									ListView.Parent.Controls.Add( _combo );
									_combo.SelectedIndexChanged += new EventHandler( OnComboSelectedIndexChanged );
							}
							System.Drawing.Rectangle bounds = SubItems[ 1 ].Bounds;
							bounds.Offset( ListView.Location );
							_combo.Bounds = bounds;
							_combo.Visible = true;
							_combo.BringToFront();
					}
				}

				private void OnComboSelectedIndexChanged( object sender , EventArgs e )
				{
						SubItems[ 1 ].Text = ( string )_combo.SelectedItem;
				}
		}
	}
}
