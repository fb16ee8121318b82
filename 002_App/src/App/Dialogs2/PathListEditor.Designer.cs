namespace App.Dialogs2
{
	partial class  PathListEditor
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this._RemoveString = new System.Windows.Forms.Button();
			this._AddString = new System.Windows.Forms.Button();
			this._ControlLabel = new System.Windows.Forms.Label();
			this._List = new System.Windows.Forms.ListView();
			this._CItemName = new System.Windows.Forms.ColumnHeader();
			this._Up = new System.Windows.Forms.Button();
			this._Down = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _RemoveString
			// 
			this._RemoveString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._RemoveString.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._RemoveString.Location = new System.Drawing.Point(552, 16);
			this._RemoveString.Name = "_RemoveString";
			this._RemoveString.Size = new System.Drawing.Size(72, 24);
			this._RemoveString.TabIndex = 17;
			this._RemoveString.Text = "削除";
			this._RemoveString.Click += new System.EventHandler(this.OnRemoveString_Click);
			// 
			// _AddString
			// 
			this._AddString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._AddString.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._AddString.Location = new System.Drawing.Point(480, 16);
			this._AddString.Name = "_AddString";
			this._AddString.Size = new System.Drawing.Size(72, 24);
			this._AddString.TabIndex = 16;
			this._AddString.Text = "追加";
			this._AddString.Click += new System.EventHandler(this.OnAddString_Click);
			// 
			// _ControlLabel
			// 
			this._ControlLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._ControlLabel.Location = new System.Drawing.Point(0, 0);
			this._ControlLabel.Name = "_ControlLabel";
			this._ControlLabel.Size = new System.Drawing.Size(552, 24);
			this._ControlLabel.TabIndex = 19;
			this._ControlLabel.Text = "ミラーリングを行わないフォルダとファイルを設定します。";
			this._ControlLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _List
			// 
			this._List.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this._CItemName});
			this._List.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this._List.FullRowSelect = true;
			this._List.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._List.HideSelection = false;
			this._List.LabelEdit = true;
			this._List.Location = new System.Drawing.Point(16, 40);
			this._List.Name = "_List";
			this._List.Size = new System.Drawing.Size(584, 344);
			this._List.TabIndex = 20;
			this._List.View = System.Windows.Forms.View.Details;
			this._List.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnList_AfterLabelEdit);
			this._List.Resize += new System.EventHandler(this.OnList_Resize);
			// 
			// _CItemName
			// 
			this._CItemName.Text = "ファイル／フォルダ名またはフルパス";
			this._CItemName.Width = 577;
			// 
			// _Up
			// 
			this._Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._Up.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._Up.Location = new System.Drawing.Point(600, 56);
			this._Up.Name = "_Up";
			this._Up.Size = new System.Drawing.Size(24, 24);
			this._Up.TabIndex = 21;
			this._Up.Text = "↑";
			this._Up.Click += new System.EventHandler(this.OnUp_Click);
			// 
			// _Down
			// 
			this._Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._Down.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._Down.Location = new System.Drawing.Point(600, 80);
			this._Down.Name = "_Down";
			this._Down.Size = new System.Drawing.Size(24, 24);
			this._Down.TabIndex = 22;
			this._Down.Text = "↓";
			this._Down.Click += new System.EventHandler(this.OnDown_Click);
			// 
			// PathListEditor
			// 
			this.Controls.Add(this._Down);
			this.Controls.Add(this._Up);
			this.Controls.Add(this._List);
			this.Controls.Add(this._RemoveString);
			this.Controls.Add(this._AddString);
			this.Controls.Add(this._ControlLabel);
			this.Name = "AnsyncPathList";
			this.Size = new System.Drawing.Size(624, 384);
			this.ResumeLayout(false);
		}
		#endregion
		
		private System.Windows.Forms.Button _RemoveString;
		private System.Windows.Forms.Button _AddString;
		private System.Windows.Forms.Label _ControlLabel;
		private System.Windows.Forms.ListView _List;
		private System.Windows.Forms.ColumnHeader _CItemName;
		private System.Windows.Forms.Button _Up;
		private System.Windows.Forms.Button _Down;
	}
}
