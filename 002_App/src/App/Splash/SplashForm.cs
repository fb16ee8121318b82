/*
 * Borderless, topmost start-up window that shows a version panel inside a bordered panel. It is
 * placed on the primary screen, and ShowMessage updates a loading line below the panel and
 * repaints at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Splash
{
	/// <summary>
	/// スタート画面の表示
	/// </summary>
	internal class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel _BorderPanel;
		private System.Windows.Forms.Label _LoadingMessage;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// スプラッシュ画面を初期化して表示
		/// </summary>
		/// <param name="view"></param>
		public SplashForm( IAppInfo view )
		{
			InitializeComponent();
			// The panel is added after InitializeComponent, so it sits in _BorderPanel beside the
			// loading label.
			_BorderPanel.Controls.Add( view );

			//画面の真ん中に表示
			System.Drawing.Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			// Centered horizontally and a quarter of the way down. On a 1920 by 1080 screen with a
			// 344 by 152 form: X = (1920-344)/2 = 788 and Y = (1080-152)/4 = 232.
			this.Location = new System.Drawing.Point(
				( rect.Width - this.Width ) / 2,
				( System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.Height ) / 4
				);
		}

		protected override void Dispose(bool disposing)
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

		#region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタでこの
		/// メソッドの内容を変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this._BorderPanel = new System.Windows.Forms.Panel();
			this._LoadingMessage = new System.Windows.Forms.Label();
			this._BorderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _BorderPanel
			// 
			this._BorderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._BorderPanel.Controls.Add(this._LoadingMessage);
			this._BorderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._BorderPanel.Location = new System.Drawing.Point(0, 0);
			this._BorderPanel.Name = "_BorderPanel";
			this._BorderPanel.Size = new System.Drawing.Size(344, 152);
			this._BorderPanel.TabIndex = 4;
			// 
			// _LoadingMessage
			// 
			this._LoadingMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._LoadingMessage.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this._LoadingMessage.Location = new System.Drawing.Point(16, 136);
			this._LoadingMessage.Name = "_LoadingMessage";
			this._LoadingMessage.Size = new System.Drawing.Size(304, 16);
			this._LoadingMessage.TabIndex = 6;
			// 
			// SplashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(344, 152);
			this.ControlBox = false;
			this.Controls.Add(this._BorderPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Start";
			this.TopMost = true;
			this._BorderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public void ShowMessage( string message )
		{
			// Refresh repaints right away, so the message appears even while the calling thread is
			// busy loading and not processing paint messages.
			_LoadingMessage.Text = "Loading .... "+ message;
			// 描画させる
			this.Refresh();

		}
	}
}
