/*
 * Runs a background thread that waits on a private lock until Abort sets isEnd. Run(path) adds a
 * directory listing task to the statistics object built over the queue, then wakes that thread.
 */
using System.Windows.Forms;
using System.Threading;
using App.Connections;

namespace App.Session
{
	/// <summary>
	/// 保持オブジェクトの情報取得を行うクラスです
	/// </summary>
	public partial class QueueWorker
	{
		private Thread Thread;
		private TransferStatistics statistics;
		private object locker;
		private bool isEnd;

		/// <summary>
		/// 指定したキューで、初期化を行います
		/// </summary>
		/// <param name="queue">処理するキュー</param>
		public QueueWorker(WorkQueue queue)
		{
			this.statistics = new TransferStatistics(queue);
			this.locker = new object();
			this.Thread = new Thread(new ThreadStart(Run));
			this.Thread.IsBackground = true;
			this.Thread.Start();
			isEnd = false;
		}

		public void Run(string path)
		{
			this.statistics.AddItem(new ListDirectoryTask(path, 1, 10000));
			Monitor.Enter(this.locker);
			Monitor.PulseAll(this.locker);
			Monitor.Exit(this.locker);
		}

		/// <summary>
		/// 終了を指示されるまで、通知を待ちます
		/// </summary>
		private void Run()
		{
			Monitor.Enter(this.locker);
			while (!this.isEnd)
			{
				Monitor.Wait(this.locker);
			}
			Monitor.Exit(this.locker);
		}

		private void Abort()
		{
			// The flag is set before the pulse, so the woken loop in Run sees it and returns.
			this.isEnd = true;
			this.statistics.Sink.Enqueue(1);
			Monitor.Enter(this.locker);
			Monitor.PulseAll(this.locker);
			Monitor.Exit(this.locker);
		}

	}
}
