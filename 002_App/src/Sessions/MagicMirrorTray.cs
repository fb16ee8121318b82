/*
 * Shows a tray icon that mirrors the state of a sync session. The constructor subscribes to the
 * session's StateChanged and TransferFinished events and starts on Icon0. Each state change picks
 * Icon1 while running, otherwise Icon0 until a file list has arrived and Icon2 after that. Icons
 * are taken from one of two image lists, chosen by a Windows version check, and Dispose removes
 * both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using App.Session;

namespace Sessions
{
	/// <summary>
	/// タスクトレイのアイコンを表す
	/// </summary>
	public class MagicMirrorTray : Component
	{
		#region Fields
		/// <summary>
		/// 構成要素を保持するフィールド
		/// </summary>
		private IContainer      components;
		/// <summary>
		/// 同期セッション
		/// </summary>
		private SyncSession     session;
		/// <summary>
		/// 起動オプション
		/// </summary>
		private LaunchOptions   options;
		/// <summary>
		/// トレイアイコン
		/// </summary>
		private NotifyIcon      notifyIcon;
		/// <summary>
		/// 旧OS用アイコン一覧
		/// </summary>
		private ImageList       trayIcons16;
		/// <summary>
		/// XP以降用アイコン一覧
		/// </summary>
		private ImageList       trayIcons256;
		/// <summary>
		/// ファイル一覧を待っているか
		/// </summary>
		private bool            waitingForFileList;
		#endregion // Fields

		/// <summary>
		/// セッションの状態をアイコンで表示する
		/// </summary>
		internal MagicMirrorTray(SyncSession session, LaunchOptions options)
		{
			// Must come first: notifyIcon and both image lists are created here, and GetIcon below
			// reads them.
			InitializeComponent();
			this.session = session;
			this.options = options;
			// Starts true, so an idle session shows Icon0 until the first TransferFinished.
			waitingForFileList = true;
			session.StateChanged += new EventHandler(OnStateChanged);
			session.TransferFinished += new SyncSession.SessionDataHandler(OnFileList);
			notifyIcon.Icon = GetIcon(IconIndex.Icon0);
			notifyIcon.Visible = true;
		}

		/// <summary>
		/// 転送の実行状態が変わった
		/// </summary>
		private void OnStateChanged(object sender, EventArgs e)
		{
			// For example, running gives Icon1, idle before any file list gives Icon0, and idle
			// afterwards gives Icon2; nothing in this class sets the flag back to true.
			notifyIcon.Icon = GetIcon(session.IsRunning ? IconIndex.Icon1 : waitingForFileList ? IconIndex.Icon0 : IconIndex.Icon2);
		}

		/// <summary>
		/// ファイル一覧が届いた
		/// </summary>
		private void OnFileList(object sender, SyncSession.FileListEventArgs e)
		{
			waitingForFileList = false;
		}

		/// <summary>
		/// 構成要素を初期化する
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ResourceManager resources = new ResourceManager(typeof(MagicMirrorTray));
			notifyIcon = new NotifyIcon(components);
			trayIcons16 = new ImageList(components);
			trayIcons256 = new ImageList(components);
			// 
			// notifyIcon
			// 
			notifyIcon.Text = "MagicMirror";
			// 
			// trayIcons16
			// 
			trayIcons16.ImageSize = new Size(16, 16);
			trayIcons16.ImageStream = (ImageListStreamer)resources.GetObject("_TryIcons16.ImageStream");
			trayIcons16.TransparentColor = Color.Transparent;
			// 
			// trayIcons256
			// 
			trayIcons256.ImageSize = new Size(16, 16);
			trayIcons256.ImageStream = (ImageListStreamer)resources.GetObject("_TryIcons256.ImageStream");
			trayIcons256.TransparentColor = Color.Transparent;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// New delegate instances still remove the earlier handlers, because delegates
				// compare equal by target and method.
				session.StateChanged -= new EventHandler(OnStateChanged);
				session.TransferFinished -= new SyncSession.SessionDataHandler(OnFileList);
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 指定されたトレイアイコンの取得
		/// </summary>
		/// <param name="index">アイコン番号</param>
		/// <returns>トレイアイコン</returns>
		private Icon GetIcon(IconIndex index)
		{
			// XP or later takes its icons from trayIcons256; older systems use trayIcons16, and
			// both lists hold 16x16 images.
			if (IsXpOrLater())
			{
				return Icon.FromHandle(((Bitmap)trayIcons256.Images[(int)index]).GetHicon());
			}
			return Icon.FromHandle(((Bitmap)trayIcons16.Images[(int)index]).GetHicon());
		}

		/// <summary>
		/// Windows XP 以降か否か
		/// </summary>
		private bool IsXpOrLater()
		{
			OperatingSystem os = Environment.OSVersion;
			switch (os.Platform)
			{
			case PlatformID.Win32NT:
				// For example, version 6.x passes here, 5.1 (XP) passes the next check, and 5.0
				// returns false; non-NT platforms always return false.
				if (5 < os.Version.Major)
				{
					return true;
				}
				if (5 == os.Version.Major && 1 <= os.Version.Minor)
				{
					return true;
				}
				return false;
			default:
				return false;
			}
		}

		/// <summary>
		/// トレイアイコンの番号
		/// </summary>
		private enum IconIndex : int
		{
			/// <summary>
			/// Values are positions in the image lists; this class uses only Icon0 to Icon2.
			/// </summary>
			Icon0 = 0,
			Icon1 = 1,
			Icon2 = 2,
			Icon3 = 3,
			Icon4 = 4,
			Icon5 = 5,
			Icon6 = 6,
		}
	}
}
