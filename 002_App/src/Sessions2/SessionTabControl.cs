using System;
using System.Windows.Forms;
using App.Config;
using App.Session;
using Ftp.Ui;

namespace Sessions2 {

	/// <summary>
	/// 接続ごとのタブを表示します。
	/// </summary>
	internal partial class SessionTabControl : TabControl {
		private SyncSession session;
		private bool removingPages;
		private bool transferRunning;

		public SyncSession Session
		{
			get
			{
				return this.session;
			}
			// Handlers are only added here, never removed, so setting the session again subscribes
			// twice.
			set
			{
				this.session = value;
				if (value == null)
				{
					return;
				}
				this.session.ClientConnected += new FtpConnectionPool.ClientConnectedHandler(this.OnClientConnected);
				this.session.ClientsReleased += new FtpConnectionPool.ClientsReleasedHandler(this.OnClientsReleased);
				this.session.SessionStarted += new EventHandler(this.OnSessionStarted);
				this.session.TransferFinished += new SyncSession.SessionDataHandler(this.OnTransferFinished);
			}
		}

		/// <summary>
		/// The control to send calls to the UI thread through: the window this control is in (a
		/// hidden control may have no handle yet), else this control.
		/// </summary>
		private Control UiControl
		{
			get { return this.TopLevelControl ?? this; }
		}

		private void OnClientConnected(object sender, FtpConnectionPool.ClientConnectedEventArgs e)
		{
			// The pool connects on its own threads; the page is made on the UI thread.
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new FtpConnectionPool.ClientConnectedHandler(this.OnClientConnected), new object[] { sender, e });
				return;
			}
			FtpLogTabPage page = new FtpLogTabPage(e.Client, e.Host);
			this.TabPages.Add(page);
			this.Refresh();
			this.UpdateTabs();
		}

		/// <summary>
		/// While pages are removed, removingPages blocks the UpdateTabs call from
		/// OnSelectedIndexChanged; it runs once after the loop ends.
		/// </summary>
		private void OnClientsReleased(object sender, FtpConnectionPool.ClientsReleasedEventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new FtpConnectionPool.ClientsReleasedHandler(this.OnClientsReleased), new object[] { sender, e });
				return;
			}
			this.removingPages = true;
			// Mono's page collection is enumerated live, so the pages are taken from a copy.
			foreach (FtpLogTabPage page in new System.Collections.ArrayList(this.TabPages))
			{
				foreach (MELVALOR.Net.FtpClient client in e.Clients)
				{
					// Pages are matched by reference identity of the client, not by equality.
					if (object.ReferenceEquals(page.Client, client))
					{
						page.RefreshPage();
						this.TabPages.Remove(page);
						break;
					}
				}
			}
			this.removingPages = false;
			this.UpdateTabs();
		}

		public void RefreshTabs()
		{
			foreach (FtpLogTabPage page in this.TabPages)
			{
				page.RefreshPage();
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (!this.removingPages)
			{
				this.UpdateTabs();
			}
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			this.UpdateTabs();
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// While a transfer runs, only the shown page writes its log; the others keep theirs and
		/// write it when they are shown again or the transfer ends.
		/// </summary>
		private void UpdateTabs()
		{
			foreach (FtpLogTabPage page in this.TabPages)
			{
				page.IsPaused = this.transferRunning && (!this.Visible || page != this.SelectedTab);
			}
		}

		private void OnSessionStarted(object sender, EventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new EventHandler(this.OnSessionStarted), new object[] { sender, e });
				return;
			}
			this.transferRunning = true;
			this.UpdateTabs();
		}

		/// <summary>
		/// The transfer finishes on another thread; the call is sent to the UI thread, and errors
		/// are logged rather than allowed to escape.
		/// </summary>
		private void OnTransferFinished(object sender, SyncSession.FileListEventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new SyncSession.SessionDataHandler(this.OnTransferFinished), new object[] { sender, e });
				return;
			}
			try
			{
				this.transferRunning = false;
				this.UpdateTabs();
			}
			catch (Exception ex)
			{
				ExceptionStore.LogError(ex);
			}
		}
	}
}
