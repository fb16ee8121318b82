using System;
using System.Drawing;
using System.Windows.Forms;
using App.Files2;

namespace App.Resources
{
	/// <summary>
	/// 転送先のファイルを上書きするかどうかを確認するダイアログです。
	/// </summary>
	internal class ForwardConfirmDialog : Form
	{
		private Label messageLabel;
		private Label localLabel;
		private Label remoteLabel;
		private Button yesButton;
		private Button yesToAllButton;
		private Button noButton;
		private Button noToAllButton;

		private bool confirmed;
		private bool nextAllSelected;

		/// <summary>
		/// 上書きすると答えたかどうか
		/// </summary>
		public bool Confirmed
		{
			get
			{
				return confirmed;
			}
		}

		/// <summary>
		/// 以降のファイルにも同じ答えを使うかどうか
		/// </summary>
		public bool NextAllSelected
		{
			get
			{
				return nextAllSelected;
			}
		}

		/// <param name="local">ローカルのファイル</param>
		/// <param name="remote">サーバーのファイル</param>
		/// <param name="status">Uploaded ならサーバーのファイル、それ以外はローカルのファイルを上書きする</param>
		public ForwardConfirmDialog( System.IO.FileInfo local, MELVALOR.IO.FileInfo remote, FileNode.ItemStatus status )
		{
			InitializeComponent();

			if( status == FileNode.ItemStatus.Uploaded )
			{
				messageLabel.Text = "サーバーのファイル [" + remote.FullName + "] を上書きしますか？";
			}
			else
			{
				messageLabel.Text = "ローカルのファイル [" + local.FullName + "] を上書きしますか？";
			}
			localLabel.Text = "ローカル：" + local.Length.ToString( "#,0" ) + " バイト  " + local.LastWriteTime.ToString( App.Config.AppConstants.DateTimeFormat );
			remoteLabel.Text = "サーバー：" + remote.Length.ToString( "#,0" ) + " バイト  " + remote.LastWriteTime.ToString( App.Config.AppConstants.DateTimeFormat );
		}

		private void InitializeComponent()
		{
			this.messageLabel = new Label();
			this.localLabel = new Label();
			this.remoteLabel = new Label();
			this.yesButton = new Button();
			this.yesToAllButton = new Button();
			this.noButton = new Button();
			this.noToAllButton = new Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new Point( 12, 12 );
			this.messageLabel.Size = new Size( 440, 36 );
			// 
			// localLabel
			// 
			this.localLabel.Location = new Point( 24, 52 );
			this.localLabel.Size = new Size( 428, 18 );
			// 
			// remoteLabel
			// 
			this.remoteLabel.Location = new Point( 24, 72 );
			this.remoteLabel.Size = new Size( 428, 18 );
			// 
			// yesButton
			// 
			this.yesButton.Location = new Point( 12, 100 );
			this.yesButton.Size = new Size( 104, 28 );
			this.yesButton.Text = "はい(&Y)";
			this.yesButton.Click += new EventHandler( this.OnYesClick );
			// 
			// yesToAllButton
			// 
			this.yesToAllButton.Location = new Point( 124, 100 );
			this.yesToAllButton.Size = new Size( 104, 28 );
			this.yesToAllButton.Text = "すべてはい(&A)";
			this.yesToAllButton.Click += new EventHandler( this.OnYesToAllClick );
			// 
			// noButton
			// 
			this.noButton.Location = new Point( 236, 100 );
			this.noButton.Size = new Size( 104, 28 );
			this.noButton.Text = "いいえ(&N)";
			this.noButton.Click += new EventHandler( this.OnNoClick );
			// 
			// noToAllButton
			// 
			this.noToAllButton.Location = new Point( 348, 100 );
			this.noToAllButton.Size = new Size( 104, 28 );
			this.noToAllButton.Text = "すべていいえ(&L)";
			this.noToAllButton.Click += new EventHandler( this.OnNoToAllClick );
			// 
			// ForwardConfirmDialog
			// 
			this.AcceptButton = this.yesButton;
			this.CancelButton = this.noButton;
			this.ClientSize = new Size( 464, 140 );
			this.Controls.AddRange( new Control[] { this.messageLabel, this.localLabel, this.remoteLabel, this.yesButton, this.yesToAllButton, this.noButton, this.noToAllButton } );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "上書き確認";
			this.ResumeLayout( false );
		}

		private void Answer( bool confirm, bool all )
		{
			confirmed = confirm;
			nextAllSelected = all;
			this.Close();
		}

		private void OnYesClick( object sender, EventArgs e ) { Answer( true, false ); }

		private void OnYesToAllClick( object sender, EventArgs e ) { Answer( true, true ); }

		private void OnNoClick( object sender, EventArgs e ) { Answer( false, false ); }

		private void OnNoToAllClick( object sender, EventArgs e ) { Answer( false, true ); }
	}
}
