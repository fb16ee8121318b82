/*
 * Collects TransferTask objects under a lock, and on Load drains them once, has each build its
 * FileNode items with the given client, keeps the result as Files and hands it to a
 * TransferStatistics built over the same WorkQueue. Each queue signal whose sender is a FileNode
 * counts that node and queues its children, so a tree is walked as its parents finish. Close drops
 * tasks not yet loaded and raises Failed.
 */
using System;
using System.Collections.Generic;
using App.Connections;
using App.Files2;
using App.Listing;

namespace Sync
{
	/// <summary>
	/// 転送する項目の一覧を保持します。
	/// </summary>
	/// <remarks>
	/// Add で受け取った一覧の作り方から、Load で一覧を作って Statistics からキューに渡します。
	/// 項目が終わるたびに、その項目が続けて処理する項目をキューに足します。
	/// </remarks>
	internal class SyncStore
	{
		/// <summary>一覧の処理が終わった (続けられなくなった) ときに発生します。</summary>
		public event EventHandler Failed;
		/// <summary>一覧をキューに渡して、処理を始めたときに発生します。</summary>
		public event EventHandler Succeeded;

		private readonly WorkQueue queue;
		private readonly TransferStatistics statistics;
		private readonly List<TransferTask> tasks;
		private FileNode[] files;

		/// <summary>
		/// 最後に作った一覧 (選択された項目から作ったもの)
		/// </summary>
		public FileNode[] Files
		{
			get { return files; }
		}

		/// <summary>
		/// 転送する項目の一覧と、その数 (キューへはここから渡す)
		/// </summary>
		public TransferStatistics Statistics
		{
			get { return statistics; }
		}

		public SyncStore(WorkQueue queue)
		{
			this.queue = queue;
			// The statistics object gets the same queue, so the items added through it and the
			// Signaled events come from one queue.
			this.statistics = new TransferStatistics(queue);
			this.tasks = new List<TransferTask>();
			this.files = new FileNode[0];
			this.queue.Signaled += new EventHandler(OnSignaled);
		}

		/// <summary>
		/// 次の転送で一覧を作る処理を追加します。
		/// </summary>
		public void Add(TransferTask task)
		{
			lock (tasks)
			{
				tasks.Add(task);
			}
		}

		/// <summary>
		/// 追加された処理で一覧を作り、キューに渡します。処理は一度だけ使われます。
		/// </summary>
		/// <param name="client">一覧を作るときのクライアント</param>
		public void Load(MELVALOR.Net.FtpClient client)
		{
			TransferTask[] list;
			// Files reads as empty while items are built; if a BuildItems call throws, it stays
			// empty and Succeeded is not raised.
			files = new FileNode[0];
			lock (tasks)
			{
				// Copying and clearing under one lock means each task builds only once, and tasks
				// added during the build wait for the next Load.
				list = tasks.ToArray();
				tasks.Clear();
			}
			List<FileNode> items = new List<FileNode>();
			foreach (TransferTask task in list)
			{
				items.AddRange(task.BuildItems(client));
			}
			files = items.ToArray();
			statistics.AddItems(files);
			if (Succeeded != null)
			{
				Succeeded(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 一覧の処理を終えます。
		/// </summary>
		public void Close()
		{
			lock (tasks)
			{
				tasks.Clear();
			}
			if (Failed != null)
			{
				Failed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 終わった項目を数え、その項目が続けて処理する項目をキューに足します。
		/// </summary>
		private void OnSignaled(object sender, EventArgs e)
		{
			FileNode node = sender as FileNode;
			// Signals whose sender is not a FileNode are ignored.
			if (node == null)
			{
				return;
			}
			statistics.Update(node);
			if (node.Children.Length != 0)
			{
				statistics.AddItems(node.Children);
			}
		}
	}
}
