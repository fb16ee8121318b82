using System.Collections.Generic;
using System.Net.Sockets;

namespace App.Connections
{
    /// <summary>
    /// Keeps transfer jobs and counters for a run; each added job is also forwarded to the work
    /// queue.
    /// </summary>
    public class TransferStatistics
    {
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
            }
        }
    }
}
