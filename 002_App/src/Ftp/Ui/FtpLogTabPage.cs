using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using App.Resources;
using Logging.Ui;

using MELVALOR.Net;

namespace Ftp.Ui
{
	/// <summary>
	/// FtpクライアントのLogタブページを表す
	/// </summary>
	public partial class FtpLogTabPage: TabPage
	{
		#region Field
		/// <summary>
		/// ログ表示
		/// </summary>
		private LogTextBox        ctrlClientLog;

		/// <summary>
		/// ログ源泉
		/// </summary>
		private FtpClient         ftpClient;

		/// <summary>
		/// タブページ初期化
		/// </summary>
		private bool              initial;
		/// <summary>
		/// ログ表示可能？
		/// </summary>
		private bool              flagView;

		/// <summary>
		/// 排他用オブジェクト
		/// </summary>
		private object            Lock;

		/// <summary>
		/// ログの表示を休む（溜まったログは再開時に表示する）
		/// </summary>
		private bool              paused;
		#endregion // Field

		/// <summary>
		/// ログソースとなるクライアント
		/// </summary>
		public FtpClient Client
		{
			get { return ftpClient; }
		}

		/// <summary>
		/// true の間、ログはクライアントに溜めたままにして表示しない。false にすると溜まった分を表示する。
		/// </summary>
		public bool IsPaused
		{
			get { return paused; }
			set
			{
				paused = value;
				if(!paused)
					RefreshPage();
			}
		}

		/// <summary>
		/// 画面を構築する
		/// </summary>
		private void InitializeComponent()
		{
			this.ctrlClientLog = new LogTextBox();
			this.SuspendLayout();
			// 
			// ctrlClientLog
			// 
			this.ctrlClientLog.Dock = DockStyle.Fill;
			this.ctrlClientLog.Name = "ctrlClientLog";
			this.ctrlClientLog.BackColor = SystemColors.Window;
			// 
			// FtpLogTabPage
			// 
			this.Controls.Add(this.ctrlClientLog);
			this.UseVisualStyleBackColor = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// クライアントに溜まっているログを表示する。
		/// </summary>
		public void RefreshPage()
		{
			lock(Lock)
			{
				FtpLog_New();
			}
		}

		/// <summary>
		/// 接続Close時に、アイコンを未接続に戻す。
		/// </summary>
		private void FtpConnection_Closed(object sender, EventArgs e)
		{
			lock(Lock)
			{
				// GUIスレッドで実行するよ
				if((TopLevelControl ?? this).InvokeRequired)
					(TopLevelControl ?? this).BeginInvoke(new StatusChangeDelegate(SetTabImage), new object [] {(int)ImageLists.ConnectionIcon.Icon0});
				else
					SetTabImage((int)ImageLists.ConnectionIcon.Icon0);
			}
		}

		/// <summary>
		/// タブのアイコンを設定する（0 未接続、1 接続、2 暗号化した接続）。
		/// </summary>
		private void SetTabImage(int ImageIndex)
		{
			base.ImageIndex = ImageIndex;
		}

		/// <summary>
		/// 新規TabPageを構築する
		/// </summary>
		/// <param name="ftpClient">ログソースとなるftpClient</param>
		/// <param name="strTabCaption">表示する文字列</param>
		public FtpLogTabPage(FtpClient ftpClient, string strTabCaption)
		{
			InitializeComponent();

			// 文字列を代入する。
			base.Text		= strTabCaption;

			// imageListの[0]を表示する。
			base.ImageIndex	= (int)ImageLists.ConnectionIcon.Icon0;

			// クライアントFTPを代入する。(参照代入)
			this.ftpClient	= ftpClient;

			// 初期フラグ
			initial			= true;

			// The lock must exist before the handlers below are attached, because they lock on it.
			Lock            = new object();
 
			// 以降イベントハンドラによってのみ制御される。
			ftpClient.ConnectionOpening	+= new EventHandler(FtpConnection_Opening);
			// These handlers may run off the UI thread. The Opened handler checks InvokeRequired
			// and marshals with BeginInvoke.
			ftpClient.ConnectionOpened	+= new EventHandler(FtpConnection_Opened);
			ftpClient.ConnectionClosed	+= new EventHandler(FtpConnection_Closed);
			ftpClient.MessageLog.MessageNew	+= new EventHandler(MessageLog_New);
		}

		/// <summary>
		/// 接続Open時に次を行う。
		/// ・Encrypted の判別　⇒　暗号化通信か否か。アイコンで判別をする。
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FtpConnection_Opened(object sender, EventArgs e)
		{
			int ImageIndex;

			// Image 2 marks an encrypted connection and 1 a plain one. Image 0 is set in the
			// constructor before any connection.
			lock(Lock)
			{
				// クライアントFtpの通信Encryptトす
				if(ftpClient.IsEncrypted)
					ImageIndex	= (int)ImageLists.ConnectionIcon.Icon2;
				else
					ImageIndex	= (int)ImageLists.ConnectionIcon.Icon1;

				// GUIスレッドで実行するよ
				if((TopLevelControl ?? this).InvokeRequired)
					(TopLevelControl ?? this).BeginInvoke(new StatusChangeDelegate(SetTabImage), new object [] {ImageIndex});
				else
					SetTabImage(ImageIndex);
			}
		}

		/// <summary>
		/// 接続Opening時にログ表示を開始する。
		/// ・flagView は true にする 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FtpConnection_Opening(object sender, EventArgs e)
		{
			lock(Lock)
			{
				// Until the first ConnectionOpening, FtpLog_New still drains the queue but drops
				// every message.
				flagView	= true;
				ctrlClientLog.AppendText("<<<  ConnectionOpen  >>>\r\n\r\n", Color.Green, DateTime.Now);
			}
		}

		private void MessageLog_New(object sender, EventArgs e)
		{
			if(paused)
				return;
			lock(Lock)
			{
				FtpLog_New();
			}
		}

		/// <summary>
		/// ログに新しく追加があったので、表示する。
		/// ・送信コマンドは行ごとに "> " を付けて表示する。
		/// ・受信応答は、ハイライト設定時は青色で表示する。
		/// </summary>
		private void FtpLog_New()
		{
			// ログが存在する間ループを行う。
			while(!ftpClient.MessageLog.Eof())
			{
				// 新しく追加されたログを取得する。
				MessageArgs	message	= ftpClient.MessageLog.Dequeue();

				// ConnectionOpen 解放により、ログを表示する。
				if(flagView)
				{
					// 種類
					switch(message.Type)
					{
						// 送受のハイライトを表示する。
					case MessageTypes.Response:
						// 初回のみ実行
						if(initial)
							initial = false;
						// The setting is read for every response, so changing it affects the next
						// message shown.
						if(App.Config.AppContext.Settings.LogMessageColor)
							ctrlClientLog.AppendText(message.Message, Color.Blue, message.Date);
						else
							ctrlClientLog.AppendText(message.Message, message.Date);
						break;

					case MessageTypes.Command:
						if(!initial)
							initial = true;

						// 送信コマンド'\n'ごとに改行し、インデント
						string[] array = (message.Message.Replace("\r\n", "\n")).Split('\n');

						// 改行
						foreach(string command in array)
						{
							// Empty pieces, such as the one after a final "\n", are skipped.
							// "A\r\nB\r\n" shows "> A" and "> B" on separate lines.
							if(0 < command.Length)
								ctrlClientLog.AppendText("> " + command + "\r\n", message.Date);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// This signature must match SetTabImage, which FtpConnection_Opened passes to
		/// BeginInvoke.
		/// </summary>
		private delegate void StatusChangeDelegate(int ImageIndex);
	}
}
