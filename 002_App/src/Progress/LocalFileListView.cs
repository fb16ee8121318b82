using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using App.Collections;
using App.Connections;
using App.Files2;
using Logging;

namespace Progress {

	/// <summary>
	/// 転送状況を表示するリストです。
	/// </summary>
	internal partial class LocalFileListView : ListView {
		public Stage[] ColumnKinds;
		private TransferStatistics source;
		private SynchronizedQueue<FileNode> pendingNodes;
		private SynchronizedQueue<TransferListItem> pendingItems;
		private IContainer components;
		private int lastIndex;
		private ListViewItem anchorItem;
		private object syncRoot;
		private Thread worker;

		public TransferStatistics Source
		{
			set
			{
				// Detaches the handlers from the previous queue so that it no longer updates this
				// list.
				if (this.source != null)
				{
					this.source.Cleared -= new EventHandler(this.OnSourceCleared);
					this.source.Updated -= new EventHandler(this.OnSourceUpdated);
					this.source.ItemsAdded -= new TransferStatistics.ItemsAddedHandler(this.OnItemsAdded);
				}
				// Existing rows are cleared before the new source is attached, so rows from the
				// old queue never mix with the new one.
				this.ResetItems();
				this.source = value;
				if (this.source != null)
				{
					this.source.Cleared += new EventHandler(this.OnSourceCleared);
					this.source.Updated += new EventHandler(this.OnSourceUpdated);
					this.source.ItemsAdded += new TransferStatistics.ItemsAddedHandler(this.OnItemsAdded);
				}
			}
		}

		public LocalFileListView()
		{
			this.InitializeComponent();
			this.ColumnKinds = ResultColumnHeader.DefaultOrder;
			this.Columns.AddRange(ResultColumnHeader.CreateColumns(this.ColumnKinds));
			this.pendingNodes = new SynchronizedQueue<FileNode>();
			this.pendingItems = new SynchronizedQueue<TransferListItem>();
			this.syncRoot = new object();
			this.anchorItem = null;
			// A background thread, so it does not keep the process alive; it is aborted in
			// Dispose.
			this.worker = new Thread(new ThreadStart(this.ProcessQueue));
			this.worker.IsBackground = true;
			this.worker.Start();
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.AllowColumnReorder = true;
			this.FullRowSelect = true;
			this.GridLines = true;
			this.View = View.Details;
		}

		protected override void Dispose(bool disposing)
		{
			this.worker.Abort();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called on the queue's thread; the nodes are only queued here under syncRoot, and the
		/// worker thread moves them into the list.
		/// </summary>
		private void OnItemsAdded(object sender, TransferStatistics.ItemsAddedEventArgs e)
		{
			lock (this.syncRoot)
			{
				foreach (FileNode node in e.Items)
				{
					this.pendingNodes.Enqueue(node);
				}
				Monitor.Pulse(this.syncRoot);
			}
		}

		public void AddItem(TransferListItem item)
		{
			lock (this.syncRoot)
			{
				this.pendingItems.Enqueue(item);
				Monitor.Pulse(this.syncRoot);
			}
		}

		/// <summary>
		/// The worker thread: waits for queued nodes and rows and adds them on the UI thread, at
		/// most every 100 ms, so a burst of jobs is added in one update.
		/// </summary>
		private void ProcessQueue()
		{
			while (true)
			{
				lock (this.syncRoot)
				{
					while (this.pendingNodes.Count == 0 && this.pendingItems.Count == 0)
					{
						Monitor.Wait(this.syncRoot);
					}
				}
				// Rows wait in the queues until there is a window to send them to the UI thread
				// through.
				Control owner = this.UiControl;
				if (owner.IsHandleCreated)
				{
					try
					{
						owner.Invoke(new MethodInvoker(this.AddPendingItems));
					}
					catch (InvalidOperationException) {}
				}
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// The control to send calls to the UI thread through: the window the list is in (the list
		/// has no handle before its page is shown), else the list.
		/// </summary>
		internal Control UiControl
		{
			get { return this.TopLevelControl ?? this; }
		}

		private void AddPendingItems()
		{
			ArrayList items = new ArrayList();
			lock (this.syncRoot)
			{
				while (this.pendingNodes.Count != 0)
				{
					items.Add(new TransferListItem(this.pendingNodes.Dequeue()));
				}
				while (this.pendingItems.Count != 0)
				{
					items.Add(this.pendingItems.Dequeue());
				}
			}
			this.BeginUpdate();
			foreach (TransferListItem item in items)
			{
				this.Items.Add(item);
				item.UpdateState();
				this.SetAnchor(item);
			}
			this.EndUpdate();
			if (this.anchorItem != null && this.TopItem != null)
			{
				this.ScrollToAnchor();
			}
		}

		private void OnSourceCleared(object sender, EventArgs e)
		{
			// The queue is cleared on its own thread; the rows are removed on the UI thread.
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.Invoke(new EventHandler(this.OnSourceCleared), new object[] { sender, e });
				return;
			}
			lock (this.syncRoot)
			{
				this.pendingNodes.Clear();
			}
			this.ResetItems();
			this.anchorItem = null;
			this.lastIndex = 0;
		}

		public void ResetItems()
		{
			// Copies the items before clearing, because the collection is empty after Clear. Each
			// removed row is then updated so that it can reflect being removed.
			ArrayList items = new ArrayList(this.Items);
			this.Items.Clear();
			foreach (TransferListItem item in items)
			{
				item.UpdateState();
			}
		}

		/// <summary>
		/// Keeps the item with the highest index as the anchor, so the view scrolls to the last row
		/// added.
		/// </summary>
		public void SetAnchor(ListViewItem item)
		{
			if (this.anchorItem == null || this.anchorItem.Index < item.Index)
			{
				this.anchorItem = item;
			}
		}

		private void OnSourceUpdated(object sender, EventArgs e)
		{
			// Queue updates can arrive on other threads; the update is handed to the UI thread
			// without waiting, since the UI thread may itself be waiting for those threads to finish
			// the transfer.
			if (this.UiControl.InvokeRequired)
			{
				this.UiControl.BeginInvoke(new EventHandler(this.OnSourceUpdated), new object[] { sender, e });
				return;
			}
			foreach (TransferListItem item in this.Items)
			{
				item.UpdateState();
			}
		}

		private void RemoveItems(ListViewItem[] values)
		{
			this.BeginUpdate();
			foreach (ListViewItem item in values)
			{
				// Clears the state image before removal, so the removed item no longer shows a
				// state icon.
				item.StateImageIndex = -1;
				this.Items.Remove(item);
			}
			this.EndUpdate();
		}

		/// <summary>
		/// Requires a non-null anchor and a non-empty list. Scrolls up to 10 rows past the anchor,
		/// clamped to the last row; for example, an anchor at 5 in 12 rows scrolls to row 11.
		/// </summary>
		private void ScrollToAnchor()
		{
			if (this.TopItem.Index < this.anchorItem.Index)
			{
				if (this.anchorItem.Index + 10 < this.Items.Count)
				{
					this.anchorItem = this.Items[this.anchorItem.Index + 10];
				}
				else
				{
					this.anchorItem = this.Items[this.Items.Count - 1];
				}
				this.anchorItem.EnsureVisible();
			}
			this.lastIndex = this.anchorItem.Index;
			this.anchorItem = null;
		}

		private delegate void ItemRemover(ListViewItem[] values);
	}
}
