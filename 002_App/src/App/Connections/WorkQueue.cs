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
		private List<TransferJob> jobs;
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
		public void ProcessAll()
		{
			// Every access to jobs locks the list itself; AddLock is used only for wait and pulse
			// signalling.
			lock (this.jobs)
			{
				foreach (TransferJob job in this.jobs)
				{
					job.IncrementRetry();
				}
			}
		}

		/// <summary>
		/// 待機しているスレッドに通知します
		/// </summary>
		/// <param name="job">対象のジョブ</param>
		public void Signal(TransferJob job)
		{
			// The job argument is ignored; all threads waiting on SignalLock are woken.
			Monitor.Enter(this.SignalLock);
			Monitor.PulseAll(this.SignalLock);
			Monitor.Exit(this.SignalLock);
		}

		/// <summary>
		/// キューを空にします
		/// </summary>
		public void Clear()
		{
			lock (this.jobs)
			{
				this.jobs.Clear();
			}
		}

		/// <summary>
		/// ジョブを追加して、待機しているスレッドに通知します
		/// </summary>
		/// <param name="job">追加するジョブ</param>
		public void Enqueue(TransferJob job)
		{
			// The job is added before the pulse so a woken waiter finds it in the list.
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
