	/*
	 * Dialog that edits an array of Permission values in three side-by-side PermissionPanel
	 * columns: owner, group and other. The Permissions setter splits each Permission into its
	 * three flags and gives one array to each panel. The getter reads the three panels back and
	 * joins their flags index by index. OK returns DialogResult.OK and closes the form, and Cancel
	 * returns DialogResult.Cancel.
	 */
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using MELVALOR.IO;

	namespace App.Dialogs2
	{
		/// <summary>
		/// 所有者、グループ、その他の属性を設定するダイアログです。
		/// </summary>
		public class AttributeDialog : System.Windows.Forms.Form
		{
			private App.Permissions.PermissionPanel _User;
			private App.Permissions.PermissionPanel _Other;
			private App.Permissions.PermissionPanel _Group;
			private System.Windows.Forms.Button _Cancel;
			private System.Windows.Forms.Button _OK;
			/// <summary>
			/// 必要なデザイナ変数です。
			/// </summary>
			private System.ComponentModel.Container components = null;

			public Permission[] Permissions
			{
				get
				{
					PermissionFlag[] user = _User.Flags;
					PermissionFlag[] group = _Group.Flags;
					PermissionFlag[] other = _Other.Flags;
					// The result length follows the owner panel. The group and other panels must
					// hold at least as many flags, which the setter ensures by giving all three
					// arrays of the same length.
					Permission[] permissions = new Permission[ user.Length ];
					
					for( int i = 0 ; i < permissions.Length ; i++ )
					{
						permissions[i] = new Permission( user[i], group[i], other[i] );
					}
					return permissions;
				}
				set
				{
					// An empty array leaves all three panels with no flags, matching the empty
					// arrays the designer code starts them with.
					PermissionFlag[] user = new PermissionFlag[value.Length];
					PermissionFlag[] group = new PermissionFlag[value.Length];
					PermissionFlag[] other = new PermissionFlag[value.Length];
					
					for( int i = 0 ; i < value.Length ; i++ )
					{
						user[i] = value[i].User;
						group[i] = value[i].Group;
						other[i] = value[i].Other;
					}
					this._User.Flags = user;
					this._Group.Flags = group;
					this._Other.Flags = other;

				}
			}

			public AttributeDialog()
			{
				//
				// Windows フォーム デザイナ サポートに必要です。
				//
				InitializeComponent();
			}

			/// <summary>
			/// 使用されているリソースに後処理を実行します。
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null )
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			#region Windows フォーム デザイナで生成されたコード
			/// <summary>
			/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
			/// コード エディタで変更しないでください。
			/// </summary>
			private void InitializeComponent()
			{
				this._User = new App.Permissions.PermissionPanel();
				this._Other = new App.Permissions.PermissionPanel();
				this._Group = new App.Permissions.PermissionPanel();
				this._Cancel = new System.Windows.Forms.Button();
				this._OK = new System.Windows.Forms.Button();
				this.SuspendLayout();
				// 
				// _User
				// 
				this._User.Location = new System.Drawing.Point(8, 16);
				this._User.Name = "_User";
				this._User.Flags = new PermissionFlag[0];
				this._User.Size = new System.Drawing.Size(128, 144);
				this._User.TabIndex = 0;
				this._User.Title = "所有者";
				// 
				// _Other
				// 
				this._Other.Location = new System.Drawing.Point(280, 16);
				this._Other.Name = "_Other";
				this._Other.Flags = new PermissionFlag[0];
				this._Other.Size = new System.Drawing.Size(128, 144);
				this._Other.TabIndex = 2;
				this._Other.Title = "その他";
				// 
				// _Group
				// 
				this._Group.Location = new System.Drawing.Point(144, 16);
				this._Group.Name = "_Group";
				this._Group.Flags = new PermissionFlag[0];
				this._Group.Size = new System.Drawing.Size(128, 144);
				this._Group.TabIndex = 1;
				this._Group.Title = "グループ";
				// 
				// _Cancel
				// 
				this._Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
				this._Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this._Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._Cancel.Location = new System.Drawing.Point(314, 168);
				this._Cancel.Name = "_Cancel";
				this._Cancel.Size = new System.Drawing.Size(96, 32);
				this._Cancel.TabIndex = 21;
				this._Cancel.Text = "キャンセル";
				this._Cancel.Click += new System.EventHandler(this._Cancel_Click);
				// 
				// _OK
				// 
				this._OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
				this._OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this._OK.Location = new System.Drawing.Point(210, 168);
				this._OK.Name = "_OK";
				this._OK.Size = new System.Drawing.Size(96, 32);
				this._OK.TabIndex = 20;
				this._OK.Text = "ＯＫ";
				this._OK.Click += new System.EventHandler(this._OK_Click);
				// 
				// AttributeDialog
				// 
				this.AcceptButton = this._OK;
				this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
				this.CancelButton = this._Cancel;
				this.ClientSize = new System.Drawing.Size(418, 205);
				this.Controls.Add(this._Cancel);
				this.Controls.Add(this._OK);
				this.Controls.Add(this._Other);
				this.Controls.Add(this._Group);
				this.Controls.Add(this._User);
				this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.Name = "PermissionSetting";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.Text = "属性設定";
				this.ResumeLayout(false);

			}
			#endregion

			#region イベント処理

			private void _Cancel_Click(object sender, System.EventArgs e)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}

			private void _OK_Click(object sender, System.EventArgs e)
			{
				// Unlike _Cancel, _OK gets no DialogResult in the designer code, so this handler
				// sets it.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}


			#endregion

		}
	}
