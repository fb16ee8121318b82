/*
 * Shows the send and receive rates, the kilobytes moved, the count of finished jobs and a progress
 * bar, all recomputed by UpdateStatus on each tick of a 500 ms timer and on some session events.
 * The message label text is set by the session event handlers, each passed to the UI thread with
 * BeginInvoke on UiControl. Assigning Session moves the event subscriptions from the old session
 * to the new one and starts or stops the timer. Rates come from the difference between the
 * session's byte counters at two samples, divided by the seconds between them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Session;

namespace App.Resources {

	/// <summary>
	/// 転送状況を表示するステータスバーです。
	/// </summary>
	internal partial class TransferStatusBar : StatusStrip {
		private IContainer components;
		private ToolStripStatusLabel sendRateLabel;
		private ToolStripStatusLabel receiveRateLabel;
		private SyncSession session;
		private Timer refreshTimer;
		/// <summary>
		/// DateTime.MinValue means there is no earlier sample, so the next UpdateStatus records the
		/// counters without computing a rate.
		/// </summary>
		private DateTime lastUpdate;
		private ToolStripStatusLabel forwardStatusLabel;
		private ToolStripStatusLabel messageLabel;
		/// <summary>
		/// The last rates shown, in bytes per second; they stay as they are when a sample measures
		/// no elapsed time.
		/// </summary>
		private float sendRate;
		private float receiveRate;
		/// <summary>
		/// Byte counters from the previous sample, which the next sample subtracts.
		/// </summary>
		private long sentLength;
		private ToolStripProgressBar forwardProgressBar;
		private ToolStripStatusLabel forwardLengthLabel;
		private long receivedLength;

		public SyncSession Session
		{
			get
			{
				return this.session;
			}
			// Replacing the session stops the timer and detaches the handlers from the old session.
			set
			{
				if (this.session != null)
				{
					this.refreshTimer.Enabled = false;
					this.session.SessionStarted -= new EventHandler(this.ShowTransferRunning);
					this.session.TransferFinished -= new SyncSession.SessionDataHandler(this.OnTransferFinished);
					this.session.SessionChanged -= new SyncSession.SessionChangedHandler(this.OnSessionChanged);
					this.session.SessionStopped -= new EventHandler(this.ShowConnected);
					this.session.DataRefreshed -= new EventHandler(this.ShowDisconnected);
				}
				this.session = value;
				if (this.session != null)
				{
					// The timer runs only while a session is set.
					this.refreshTimer.Enabled = true;
					this.session.SessionStarted += new EventHandler(this.ShowTransferRunning);
					this.session.TransferFinished += new SyncSession.SessionDataHandler(this.OnTransferFinished);
					this.session.SessionChanged += new SyncSession.SessionChangedHandler(this.OnSessionChanged);
					this.session.SessionStopped += new EventHandler(this.ShowConnected);
					this.session.DataRefreshed += new EventHandler(this.ShowDisconnected);
				}
			}
		}

		public TransferStatusBar()
		{
			this.InitializeComponent();
			this.sendRate = 0f;
			this.receiveRate = 0f;
			this.sentLength = 0L;
			this.receivedLength = 0L;
			this.lastUpdate = DateTime.MinValue;
			// With no session yet this shows zero rates, 0KB and 0/0.
			this.UpdateStatus();
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TransferStatusBar));
			this.sendRateLabel = new ToolStripStatusLabel();
			this.receiveRateLabel = new ToolStripStatusLabel();
			this.refreshTimer = new Timer(this.components);
			this.forwardStatusLabel = new ToolStripStatusLabel();
			this.messageLabel = new ToolStripStatusLabel();
			this.forwardProgressBar = new ToolStripProgressBar();
			this.forwardLengthLabel = new ToolStripStatusLabel();
			this.SuspendLayout();
			//
			// sendRateLabel
			//
			this.sendRateLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.sendRateLabel.BorderStyle = Border3DStyle.Sunken;
			this.sendRateLabel.Image = (Image)resources.GetObject("_SendRatePanel.Image");
			this.sendRateLabel.Margin = new Padding(0, 3, 0, 0);
			this.sendRateLabel.Name = "_SendRatePanel";
			this.sendRateLabel.Size = new Size(20, 19);
			//
			// receiveRateLabel
			//
			this.receiveRateLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.receiveRateLabel.BorderStyle = Border3DStyle.Sunken;
			this.receiveRateLabel.Image = (Image)resources.GetObject("_ReceiveRatePanel.Image");
			this.receiveRateLabel.Margin = new Padding(0, 3, 0, 0);
			this.receiveRateLabel.Name = "_ReceiveRatePanel";
			this.receiveRateLabel.Size = new Size(20, 19);
			//
			// refreshTimer
			//
			this.refreshTimer.Interval = 500;
			this.refreshTimer.Tick += new EventHandler(this.OnTimerTick);
			//
			// forwardStatusLabel
			//
			this.forwardStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.forwardStatusLabel.BorderStyle = Border3DStyle.Sunken;
			this.forwardStatusLabel.Image = (Image)resources.GetObject("_ForwardStatusPanel.Image");
			this.forwardStatusLabel.Margin = new Padding(0, 3, 0, 0);
			this.forwardStatusLabel.Name = "_ForwardStatusPanel";
			this.forwardStatusLabel.Size = new Size(20, 19);
			//
			// messageLabel
			//
			this.messageLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.messageLabel.BorderStyle = Border3DStyle.Sunken;
			this.messageLabel.Margin = new Padding(0, 3, 0, 0);
			this.messageLabel.Name = "_MessagePanel";
			this.messageLabel.Size = new Size(105, 19);
			this.messageLabel.Spring = true;
			this.messageLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// forwardProgressBar
			//
			this.forwardProgressBar.Margin = new Padding(1, 3, 1, 1);
			this.forwardProgressBar.Name = "_ForwardProgressBar";
			this.forwardProgressBar.Size = new Size(100, 18);
			this.forwardProgressBar.Style = ProgressBarStyle.Continuous;
			//
			// forwardLengthLabel
			//
			this.forwardLengthLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.forwardLengthLabel.BorderStyle = Border3DStyle.Sunken;
			this.forwardLengthLabel.Image = (Image)resources.GetObject("_ForwardLengthPanel.Image");
			this.forwardLengthLabel.Margin = new Padding(0, 3, 0, 0);
			this.forwardLengthLabel.Name = "_ForwardLengthPanel";
			this.forwardLengthLabel.Size = new Size(20, 19);
			//
			// TransferStatusBar
			//
			this.Items.AddRange(new ToolStripItem[] {
				this.messageLabel,
				this.sendRateLabel,
				this.receiveRateLabel,
				this.forwardLengthLabel,
				this.forwardStatusLabel,
				this.forwardProgressBar
			});
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads the session's byte counters and job counts and shows the rates since the last
		/// update, the bytes moved, and how many jobs are done.
		/// </summary>
		private void UpdateStatus()
		{
			DateTime now = DateTime.Now;
			long sent = this.session == null ? 0L : this.session.TotalSendBytes;
			long received = this.session == null ? 0L : this.session.TotalReceiveBytes;
			if (this.lastUpdate != DateTime.MinValue)
			{
				// Example: 1,000,000 bytes sent at the previous sample and 1,512,000 now, 0.5 s
				// later, gives 512,000 / 0.5 = 1,024,000 bytes per second, shown as 1,000.0KB/s.
				double seconds = (now - this.lastUpdate).TotalSeconds;
				// A zero or negative interval keeps the previous rates.
				if (seconds > 0)
				{
					// The counters start again from zero when the connections are released.
					this.sendRate = sent < this.sentLength ? 0f : (float)((sent - this.sentLength) / seconds);
					this.receiveRate = received < this.receivedLength ? 0f : (float)((received - this.receivedLength) / seconds);
				}
			}
			// The counters and the time are stored even when no rate was computed, so the next
			// sample has a base.
			this.sentLength = sent;
			this.receivedLength = received;
			this.lastUpdate = now;

			this.sendRateLabel.Text = FormatRate(this.sendRate);
			this.receiveRateLabel.Text = FormatRate(this.receiveRate);

			// The job counts and the bytes of the finished jobs stay until the next run.
			int total = 0;
			int done = 0;
			long bytes = 0L;
			if (this.session != null && this.session.Statistics != null)
			{
				total = this.session.Statistics.ItemCount;
				// Succeeded, failed and skipped jobs all count as done.
				done = this.session.Statistics.Succeeded + this.session.Statistics.Failed + this.session.Statistics.Skipped;
				bytes = this.session.Statistics.BytesDone;
			}
			// Rounds up to whole kilobytes: 0 bytes shows 0KB, 1 byte 1KB, and 1,025 bytes 2KB.
			this.forwardLengthLabel.Text = ((bytes + 1023) / 1024).ToString("#,0") + "KB";
			this.forwardStatusLabel.Text = done.ToString() + "/" + total.ToString();
			// Integer percent: 3 of 7 done gives 300 / 7 = 42. Math.Min holds the bar at 100 if
			// done exceeds total, and with no jobs the bar shows 0.
			this.forwardProgressBar.Value = total == 0 ? 0 : Math.Min(100, done * 100 / total);
		}

		/// <summary>
		/// Bytes per second as "12.3KB/s".
		/// </summary>
		private static string FormatRate(float bytesPerSecond)
		{
			// Divides by 1024 and shows one decimal with thousand separators: 1,536,000 bytes per
			// second becomes 1,500.0KB/s.
			return (bytesPerSecond / 1024f).ToString("#,0.0") + "KB/s";
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Fires every 500 ms while a session is set.
			this.UpdateStatus();
		}

		/// <summary>
		/// A new site starts the counters and the message afresh.
		/// </summary>
		private void OnSessionChanged(object sender, SyncSession.AccountEventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				// BeginInvoke queues the call without blocking the raising thread, and the
				// handlers below do the same.
				this.UiControl.BeginInvoke(new SyncSession.SessionChangedHandler(this.OnSessionChanged), new object[] { sender, e });
				return;
			}
			this.sendRate = 0f;
			this.receiveRate = 0f;
			// Clearing lastUpdate makes the following UpdateStatus take a fresh base instead of
			// measuring against the previous site's counters.
			this.lastUpdate = DateTime.MinValue;
			this.messageLabel.Text = string.Empty;
			this.UpdateStatus();
		}

		/// <summary>
		/// The control to send calls to the UI thread through: the window the bar is in, else the
		/// bar.
		/// </summary>
		private Control UiControl
		{
			get { return this.TopLevelControl ?? this; }
		}

		private void ShowTransferRunning(object sender, EventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new EventHandler(this.ShowTransferRunning), new object[] { sender, e });
				return;
			}
			this.messageLabel.Text = "ファイルの転送を実行しています";
		}

		private void OnTransferFinished(object sender, SyncSession.FileListEventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new SyncSession.SessionDataHandler(this.OnTransferFinished), new object[] { sender, e });
				return;
			}
			// The counts are refreshed before the message is set, so the final totals appear at
			// once rather than at the next tick.
			this.UpdateStatus();
			this.messageLabel.Text = "ファイルの転送が終了しました";
		}

		private void ShowConnected(object sender, EventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new EventHandler(this.ShowConnected), new object[] { sender, e });
				return;
			}
			this.messageLabel.Text = "サーバーへの接続が確立しました";
		}

		private void ShowDisconnected(object sender, EventArgs e)
		{
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new EventHandler(this.ShowDisconnected), new object[] { sender, e });
				return;
			}
			this.messageLabel.Text = "サーバーから切断しました";
		}
	}
}
