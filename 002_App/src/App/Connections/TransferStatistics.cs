using System.Collections.Generic;
using System.Net.Sockets;

namespace App.Connections
{
    /// <summary>
    /// Keeps transfer jobs and counters for a run; each added job is also forwarded to the work
    /// queue.
    /// </summary>
    internal class TransferStatistics
    {
        /// <summary>Raised when the list is cleared for a new run.</summary>
        public event System.EventHandler Cleared;
        /// <summary>Raised when a job has finished; the counters are updated first.</summary>
        public event System.EventHandler Updated;
        /// <summary>Raised after jobs were added to the list and the queue.</summary>
        public event ItemsAddedHandler ItemsAdded;

        public delegate void ItemsAddedHandler(object sender, ItemsAddedEventArgs e);

        public class ItemsAddedEventArgs : System.EventArgs
        {
            public readonly App.Files2.FileNode[] Items;

            public ItemsAddedEventArgs(App.Files2.FileNode[] items)
            {
                Items = items;
            }
        }

        private WorkQueue sink;

        private List<App.Tasks.TransferJob> jobs;

        private int succeeded;
        private int skipped;
        private int failed;
        private long bytesTotal;
        private long bytesDone;

        public WorkQueue Sink { get { return sink; } }

        /// <summary>
        /// Read without the lock used by AddItem and ClearAndNotify.
        /// </summary>
        public int ItemCount { get { return jobs.Count; } }
        public int Succeeded { get { return succeeded; } }
        public int Skipped { get { return skipped; } }
        public int Failed { get { return failed; } }
        public long BytesTotal { get { return bytesTotal; } }
        public long BytesDone { get { return bytesDone; } }

        public TransferStatistics(WorkQueue queue)
        {
            sink = queue;

            jobs = new List<App.Tasks.TransferJob>();

            succeeded = 0;
            skipped = 0;
            failed = 0;
            bytesTotal = 0;
            bytesDone = 0;
        }

        /// <summary>
        /// Clears only the counters; the job list is kept, so ItemCount stays the same after Reset.
        /// </summary>
        public void Reset()
        {
            succeeded = 0;
            skipped = 0;
            failed = 0;
            bytesTotal = 0;
            bytesDone = 0;
        }

        public void AddItem(App.Tasks.TransferJob job)
        {
            // Enqueued before the lock is taken, so the queue can briefly hold a job not yet
            // counted in ItemCount.
            sink.Enqueue(job);

            lock (jobs)
            {
                jobs.Add(job);
                bytesTotal += job.TotalBytes;
            }
        }

        /// <summary>
        /// Adds the jobs one by one, then tells the listeners about them at once.
        /// </summary>
        public void AddItems(App.Files2.FileNode[] items)
        {
            foreach (App.Files2.FileNode item in items)
            {
                AddItem(item);
            }

            if (ItemsAdded != null)
            {
                ItemsAdded(this, new ItemsAddedEventArgs(items));
            }
        }

        /// <summary>
        /// Counts a finished job: a cancelled (failed) one as failed, any other as succeeded with its
        /// size as bytes done.
        /// </summary>
        public void Update(App.Tasks.TransferJob job)
        {
            lock (jobs)
            {
                if (job.IsCancelled)
                {
                    failed++;
                }
                else
                {
                    succeeded++;
                    App.Files2.FileNode node = job as App.Files2.FileNode;
                    if (node != null)
                    {
                        bytesDone += node.Size;
                    }
                }
            }

            if (Updated != null)
            {
                Updated(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears the list and the queue under the same lock, so a concurrent AddItem cannot land
        /// between the two steps.
        /// </summary>
        public void ClearAndNotify(int value)
        {
            lock (jobs)
            {
                jobs.Clear();
                sink.Clear(value);
                Reset();
            }

            if (Cleared != null)
            {
                Cleared(this, System.EventArgs.Empty);
            }
        }
    }
}
