/*
 * Shows a fixed-size dialog that hosts a caller-supplied pane in a bordered panel, with an OK
 * button that closes it and an optional license button and license label along the bottom. The
 * constructor builds the controls and then adds the pane; the public members only toggle button
 * visibility, set the label text or forward event handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Splash
{
	/// <summary>
	/// バージョン情報ダイアログ
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// ライセンス登録ボタンが押された
		/// </summary>
		public event EventHandler LicenseClicked
		{
			// Handlers go straight onto the license button's Click, so the sender they receive is
			// the button, not this form.
			add
			{
				m_btnLicense.Click += value;
			}
			remove
			{
				m_btnLicense.Click -= value;
			}
		}

		/// <summary>
		/// ライセンスキーの表示
		/// </summary>
		public bool LicenseButtonVisible
		{
			// The button starts hidden; it shares its position with the license label but was
			// added to Controls earlier, so it sits in front of the label when shown.
			get { return m_btnLicense.Visible; }
			set { m_btnLicense.Visible = value; }
		}

		/// <summary>
		/// スプラッシュとして表示する（OKボタンを出さない）
		/// </summary>
		public bool IsSplash
		{
			// Inverse of the OK button's visibility, so setting true removes the only button that
			// closes the dialog.
			get { return !m_btnOK.Visible; }
			set { m_btnOK.Visible = !value; }
		}

		/// <summary>
		/// ライセンスキー文字列
		/// </summary>
		public string LicenseText
		{
			set { m_lLicense.Text = value; }
		}

		/// <summary>
		/// カスタムペインを提供する
		/// </summary>
		/// <param name="ctrl">カスタムペイン</param>
		public AboutForm(IAppInfo ctrl)
		{
			// Must run before the pane is added, because m_VPanel is created inside
			// InitializeComponent.
			InitializeComponent();

			// Add Control
			m_VPanel.Controls.Add(ctrl);
		}
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The designer code never assigns components, so it stays null here and this check
				// keeps Dispose from throwing.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード // BOF

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.m_VPanel = new System.Windows.Forms.Panel();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnLicense = new System.Windows.Forms.Button();
			this.m_lLicense = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_VPanel
			// 
			this.m_VPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_VPanel.Location = new System.Drawing.Point(8, 8);
			this.m_VPanel.Name = "_VPanel";
			this.m_VPanel.Size = new System.Drawing.Size(344, 136);
			this.m_VPanel.TabIndex = 0;
			// 
			// m_btnOK
			// 
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.Location = new System.Drawing.Point(264, 152);
			this.m_btnOK.Name = "_OK";
			this.m_btnOK.Size = new System.Drawing.Size(88, 24);
			this.m_btnOK.TabIndex = 0;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// m_btnLicense
			// 
			this.m_btnLicense.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnLicense.Location = new System.Drawing.Point(8, 152);
			this.m_btnLicense.Name = "_LicenseButton";
			this.m_btnLicense.Size = new System.Drawing.Size(96, 24);
			this.m_btnLicense.TabIndex = 1;
			this.m_btnLicense.Text = "ライセンス登録";
			this.m_btnLicense.Visible = false;
			// 
			// m_lLicense
			// 
			this.m_lLicense.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lLicense.Location = new System.Drawing.Point(8, 152);
			this.m_lLicense.Name = "_LicenseString";
			this.m_lLicense.Size = new System.Drawing.Size(248, 24);
			this.m_lLicense.TabIndex = 2;
			this.m_lLicense.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VersionForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(360, 181);
			this.Controls.Add(this.m_btnLicense);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_VPanel);
			this.Controls.Add(this.m_lLicense);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);

		}

		#endregion Windows フォーム デザイナで生成されたコード // EOF

		#region EventHandler
		/// <summary>
		/// Okが押された
		/// </summary>
		private void OnOK(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion // EventHandler
		#region Fields
		/// <summary>
		/// カスタムペインを表示するパネル
		/// </summary>
		private System.Windows.Forms.Panel            m_VPanel;
		/// <summary>
		/// ダイアログを閉じるボタン
		/// </summary>
		private System.Windows.Forms.Button           m_btnOK;
		/// <summary>
		/// ライセンスキー登録ボタン
		/// </summary>
		private System.Windows.Forms.Button           m_btnLicense;
		/// <summary>
		/// ライセンスキー
		/// </summary>
		private System.Windows.Forms.Label            m_lLicense;
		/// <summary>
		/// 構成要素を保持するフィールド
		/// </summary>
		private System.ComponentModel.Container       components = null;

		#endregion // Fields
	}
}
