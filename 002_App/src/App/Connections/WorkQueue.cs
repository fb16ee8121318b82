/*
 * Holds transfer jobs for worker threads and counts units that are taken or reserved but not yet
 * finished, so IsEmpty stays false until both the list and that count are at zero. Enqueue,
 * EnqueueRange, Enqueue(int), Release and Clear change state while holding AddLock, then PulseAll
 * it so any thread waiting on AddLock checks the queue again; each takes AddLock before the list
 * lock, keeping one lock order. Dequeue hands out jobs, and Signal reports a finished job and
 * wakes threads waiting on SignalLock.
 */
using System.Collections.Generic;
using System.Threading;
using App.Tasks;

namespace App.Connections
{
	/// <summary>
	/// 転送ジョブを保持するキューです
	/// </summary>
	public class WorkQueue
	{
		/// <summary>
		/// Also serves as the lock for both the list and units in every member that reads or
		/// changes them.
		/// </summary>
		private List<TransferJob> jobs;
		/// <summary>取り出されてまだ終わっていないジョブと、保留の数</summary>
		private int units;
		/// <summary>ジョブの処理が終わったときに発生するイベント (sender は終わったジョブ)</summary>
		public event System.EventHandler Signaled;
		/// <summary>追加を通知する際のロックオブジェクト</summary>
		public readonly object AddLock;
		/// <summary>シグナルを通知する際のロックオブジェクト</summary>
		public readonly object SignalLock;

		/// <summary>
		/// 初期化を行います
		/// </summary>
		public WorkQueue()
		{
			this.jobs = new List<TransferJob>();
			this.AddLock = new object();
			this.SignalLock = new object();
		}

		/// <summary>
		/// 保持しているすべてのジョブのリトライ回数を増やします
		/// </summary>
		public void IncrementRetries()
		{
			lock (this.jobs)
			{
				foreach (TransferJob job in this.jobs)
				{
					job.IncrementRetry();
				}
			}
		}

		/// <summary>
		/// ジョブの処理が終わったことを知らせて、待機しているスレッドに通知します
		/// </summary>
		/// <param name="job">対象のジョブ</param>
		public void Signal(TransferJob job)
		{
			// Handlers run on the calling thread, with the finished job as sender, before any
			// waiter on SignalLock is woken.
			if (this.Signaled != null)
				this.Signaled(job, System.EventArgs.Empty);
			Monitor.Enter(this.SignalLock);
			Monitor.PulseAll(this.SignalLock);
			Monitor.Exit(this.SignalLock);
		}

		/// <summary>
		/// キューを空にして、処理中の数を設定します
		/// </summary>
		/// <param name="count">処理中の数</param>
		public void Clear(int count)
		{
			// Clear replaces the count instead of adding to it: Clear(2) leaves an empty list with
			// units at 2, so IsEmpty stays false until Release(2).
			Monitor.Enter(this.AddLock);
			lock (this.jobs)
			{
				this.jobs.Clear();
				this.units = count;
			}
			Monitor.PulseAll(this.AddLock);
			Monitor.Exit(this.AddLock);
		}

		/// <summary>
		/// 保持しているジョブがなく、処理中のものもないかどうか
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				lock (this.jobs)
				{
					// A count below zero also reads as empty; for example, Enqueue(1) followed by
					// Release(2) leaves units at -1.
					return this.jobs.Count == 0 && this.units <= 0;
				}
			}
		}

		/// <summary>
		/// 始めてよいジョブを先頭から探して取り出します。なければ null を返します。
		/// 取り出したジョブは Release(1) するまで処理中として数えます。
		/// </summary>
		public TransferJob Dequeue()
		{
			lock (this.jobs)
			{
				foreach (TransferJob job in this.jobs)
				{
					// Jobs whose IsRunning is false stay in place and are passed over, and the
					// return right after Remove means the loop never resumes over the changed
					// list.
					if (job.IsRunning)
					{
						this.jobs.Remove(job);
						// The job is counted until Release(1): taking one job from a one-job list
						// gives units 1, so IsEmpty stays false although the list is empty.
						this.units++;
						return job;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 処理中の数を増やして(保留して)、待機しているスレッドに通知します
		/// </summary>
		/// <param name="count">増やす数</param>
		public void Enqueue(int count)
		{
			Monitor.Enter(this.AddLock);
			lock (this.jobs)
			{
				this.units += count;
			}
			Monitor.PulseAll(this.AddLock);
			Monitor.Exit(this.AddLock);
		}

		/// <summary>
		/// 処理中の数を減らして、待機しているスレッドに通知します
		/// </summary>
		/// <param name="count">減らす数</param>
		public void Release(int count)
		{
			Monitor.Enter(this.AddLock);
			lock (this.jobs)
			{
				this.units -= count;
			}
			Monitor.PulseAll(this.AddLock);
			Monitor.Exit(this.AddLock);
		}

		/// <summary>
		/// ジョブを追加して、待機しているスレッドに通知します
		/// </summary>
		/// <param name="job">追加するジョブ</param>
		public void Enqueue(TransferJob job)
		{
			Monitor.Enter(this.AddLock);
			lock (this.jobs)
			{
				this.jobs.Add(job);
			}
			Monitor.PulseAll(this.AddLock);
			Monitor.Exit(this.AddLock);
		}

		/// <summary>
		/// 複数のジョブを追加して、待機しているスレッドに通知します
		/// </summary>
		/// <param name="jobs">追加するジョブ</param>
		public void EnqueueRange(TransferJob[] jobs)
		{
			Monitor.Enter(this.AddLock);
			lock (this.jobs)
			{
				this.jobs.AddRange(jobs);
			}
			Monitor.PulseAll(this.AddLock);
			Monitor.Exit(this.AddLock);
		}
	}
}
