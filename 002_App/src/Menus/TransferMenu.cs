/*
 * Builds a submenu of four transfer items, mirror and quick, each for download and upload, and
 * keeps their state current. InitializeItems creates them inactive and wires their click handlers.
 * UpdateItems runs whenever the menu pops up or the attached session reports a login, a queue
 * change, a finished download or upload, a cancel or an error. The Connection setter moves those
 * six subscriptions from the old session to the new one.
 */
using System;
using System.Windows.Forms;

namespace Menus
{
	/// <summary>
	/// ミラー／クイックのメニューを表します。
	/// </summary>
	public partial class TransferMenu : MenuItem
	{
		private TransferMenuItem mirrorDownload, mirrorUpload, quickDownload, quickUpload;
		/// <summary>
		/// ミラー／クイックのダウンロード／アップロードのメニューを初期化します。
		/// </summary>
		public TransferMenu()
		{
			InitializeItems();
		}
		private Ftp.FtpSession session;
		/// <summary>
		/// ファクトリを取得／設定します。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Ftp.FtpSession Connection
		{
			get { return session; }
			set
			{
				// Handlers are removed from the old session first, so swapping sessions does not
				// leave this menu subscribed to the previous one.
				if (session != null)
				{
					session.DownloadQueueChanged -= new Ftp.FtpSession.QueueChangedEventHandler(OnDownloadQueueChanged);
					session.Downloaded -= new System.EventHandler(OnDownloaded);
					session.Uploaded -= new System.EventHandler(OnUploaded);
					session.Cancelled -= new System.EventHandler(OnCancelled);
					session.Error -= new Ftp.FtpSession.ErrorEventHandler(OnError);
					session.Logined -= new System.EventHandler(OnLogined);
				}

				session = value;

				// Setting null only detaches, and the menu then gets no session events.
				if (session == null) return;

				session.DownloadQueueChanged += new Ftp.FtpSession.QueueChangedEventHandler(OnDownloadQueueChanged);
				session.Downloaded += new System.EventHandler(OnDownloaded);
				session.Uploaded += new System.EventHandler(OnUploaded);
				session.Cancelled += new System.EventHandler(OnCancelled);
				session.Error += new Ftp.FtpSession.ErrorEventHandler(OnError);
				session.Logined += new System.EventHandler(OnLogined);
			}
		}
		/// <summary>
		/// ミラー／クイックのダウンロード／アップロードのジョブを取得します。
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public s.TransferJobs.Entry[] TransferItems
		{
			get
			{
				// Jobs come back as mirror download, mirror upload, quick download, quick upload,
				// which is not the order shown in the menu.
				return new s.TransferJobs.Entry[]
					{
						mirrorDownload.Job, mirrorUpload.Job, quickDownload.Job, quickUpload.Job
					};
			}
		}

		private void InitializeItems()
		{
			// Every item starts inactive until UpdateItems runs.
			mirrorDownload = new TransferMenuItem("ミラーダウンロード(&D)", q.IconSet.Icon.MirrorDownload);
			mirrorDownload.Click += new System.EventHandler(OnMirrorDownloadClick);
			mirrorDownload.IsActive = false;

			mirrorUpload = new TransferMenuItem("ミラーアップロード(&U)", q.IconSet.Icon.MirrorUpload);
			mirrorUpload.Click += new System.EventHandler(OnMirrorUploadClick);
			mirrorUpload.IsActive = false;

			quickDownload = new TransferMenuItem("クイックダウンロード(&B)", q.IconSet.Icon.QuickDownload);
			quickDownload.Click += new System.EventHandler(OnQuickDownloadClick);
			quickDownload.IsActive = false;

			quickUpload = new TransferMenuItem("クイックアップロード(&M)", q.IconSet.Icon.QuickUpload);
			quickUpload.Click += new System.EventHandler(OnQuickUploadClick);
			quickUpload.IsActive = false;

			// Display order puts upload before download in each pair, unlike the field and
			// TransferItems order.
			this.MenuItems.AddRange(new MenuItem[] { mirrorUpload, mirrorDownload, quickUpload, quickDownload });
			this.Popup += new System.EventHandler(OnPopup);
		}
		private void OnPopup(object _s, System.EventArgs _e)
		{ UpdateItems(); }
		private void OnLogined(object _s, System.EventArgs _e)
		{ UpdateItems(); }
		private void OnDownloadQueueChanged(object _s, Ftp.FtpSession.QueueChangedEventArgs _e)
		{ UpdateItems(); }
		private void OnDownloaded(object _s, System.EventArgs _e)
		{ UpdateItems(); }
		private void OnUploaded(object _s, System.EventArgs _e)
		{ UpdateItems(); }
		private void OnCancelled(object _s, System.EventArgs _e)
		{ UpdateItems(); }
		private void OnError(object _s, Ftp.FtpSession.ErrorEventArgs _e)
		{ UpdateItems(); }
	}
}
