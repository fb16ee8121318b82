/*
 * Base class for one transfer task run on an FtpClient. Run records the client's current sent and
 * received byte counters as a starting point, marks the job started and calls the subclass's
 * Execute. It marks the job finished whether Execute returns or throws. A failure also marks the
 * job cancelled, keeps the exception message and rethrows. BytesSent and BytesReceived report how
 * far the counters have grown since Run began, and Reset clears the state so the job can run
 * again.
 */
namespace App.Tasks {
    using System;
    using MELVALOR.Net;
    
    
    /// <summary>
    /// 転送処理の基底クラスです。
    /// </summary>
    public abstract class TransferJob {
        
        /// <summary>
        /// 番号
        /// </summary>
        private int index;
        
        /// <summary>
        /// 開始したかどうか
        /// </summary>
        private bool hasStarted;
        
        /// <summary>
        /// 取り消されたかどうか
        /// </summary>
        private bool isCancelled;
        
        /// <summary>
        /// 待機中かどうか
        /// </summary>
        private bool isQueued;
        
        /// <summary>
        /// 終了したかどうか
        /// </summary>
        private bool isFinished;
        
        /// <summary>
        /// Null on a new job. It is set to the exception message when Run fails, and to empty by
        /// Reset.
        /// </summary>
        private string message;
        
        /// <summary>
        /// ローカルのパス
        /// </summary>
        protected string localPath;
        
        /// <summary>
        /// 再試行の回数
        /// </summary>
        private int retryCount;
        
        /// <summary>
        /// FTPクライアントのインスタンス
        /// </summary>
        private MELVALOR.Net.FtpClient client;
        
        /// <summary>
        /// 開始点の送信バイト数
        /// </summary>
        private long sentOffset;
        
        /// <summary>
        /// 開始点の受信バイト数
        /// </summary>
        private long receivedOffset;
        
        /// <summary>
        /// 実行中かどうかを取得します。
        /// </summary>
        public abstract bool IsRunning {
            get;
        }
        
        /// <summary>
        /// 属性を取得します。
        /// </summary>
        public abstract App.Connections.Attributes Options {
            get;
        }
        
        /// <summary>
        /// 一時停止中かどうかを取得します。
        /// </summary>
        public abstract bool IsPaused {
            get;
        }
        
        /// <summary>
        /// 全体のバイト数を取得します。
        /// </summary>
        public abstract long TotalBytes {
            get;
        }
        
        /// <summary>
        /// 指定したクライアントで処理を実行します。
        /// </summary>
        protected abstract void Execute(MELVALOR.Net.FtpClient client);
        
        /// <summary>
        /// 処理を取り消します。
        /// </summary>
        public abstract void Discard();
        
        /// <summary>
        /// 番号を取得します。
        /// </summary>
        public int Index {
            get {
                return this.index;
            }
        }
        
        /// <summary>
        /// 開始したかどうかを取得します。
        /// </summary>
        public bool HasStarted {
            get {
                return this.hasStarted;
            }
        }
        
        /// <summary>
        /// 取り消されたかどうかを取得します。
        /// </summary>
        public bool IsCancelled {
            get {
                return this.isCancelled;
            }
        }
        
        /// <summary>
        /// 終了したかどうかを取得します。
        /// </summary>
        public bool IsFinished {
            get {
                return this.isFinished;
            }
        }
        
        /// <summary>
        /// 待機中かどうかを取得します。
        /// </summary>
        public bool IsQueued {
            get {
                return this.isQueued;
            }
        }
        
        /// <summary>
        /// ローカルのパスを取得します。
        /// </summary>
        public string LocalPath {
            get {
                return this.localPath;
            }
        }
        
        /// <summary>
        /// 送信したデータ量を取得します。
        /// </summary>
        public long BytesSent {
            get {
                // Before Run, or after Run with a null client, the result is 0.
                if ((this.client == null)) {
                    return 0;
                }
                // Counts only the bytes since Run started. For example, a counter of 1500 at the
                // start and 4000 now gives 2500.
                return (this.client.SendDataLength - this.sentOffset);
            }
        }
        
        /// <summary>
        /// 受信したデータ量を取得します。
        /// </summary>
        public long BytesReceived {
            get {
                if ((this.client == null)) {
                    return 0;
                }
                // Same rule as BytesSent, using the receive counter and receivedOffset.
                return (this.client.ReceiveDataLength - this.receivedOffset);
            }
        }
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public TransferJob(int index, int retryCount) {
            this.index = index;
            this.retryCount = retryCount;
            this.localPath = string.Empty;
        }
        
        /// <summary>
        /// 処理に失敗した理由を取得します。
        /// </summary>
        public string Message {
            get {
                return this.message;
            }
        }
        
        /// <summary>
        /// 指定したクライアントで処理を実行します。失敗した処理は取り消されたものとして終了します。
        /// </summary>
        public void Run(MELVALOR.Net.FtpClient client) {
            // The client is kept so that BytesSent and BytesReceived can read its counters while
            // Execute runs.
            this.client = client;
            // With a null client the offsets keep their earlier values, 0 on a new job, and
            // Execute still receives null.
            if ((client != null)) {
                this.sentOffset = client.SendDataLength;
                this.receivedOffset = client.ReceiveDataLength;
            }
            this.hasStarted = true;
            try {
                this.Execute(client);
            }
            catch (Exception e) {
                // isCancelled and message are set before the rethrow, so a caller that catches the
                // exception can already read them.
                this.isCancelled = true;
                this.message = e.Message;
                throw;
            }
            finally {
                // Runs on both success and failure. Only this catch sets isCancelled, so a
                // finished job that is not cancelled means Execute returned normally.
                this.isFinished = true;
            }
        }
        
        /// <summary>
        /// 再試行の回数を増やします。
        /// </summary>
        public void IncrementRetry() {
            // Reset leaves this count unchanged.
            this.retryCount++;
        }
        
        /// <summary>
        /// Clears the started, finished and cancelled flags, the message and localPath. It leaves
        /// isQueued, retryCount, client and the byte offsets as they are. The next Run replaces
        /// client, and replaces the offsets only when its client is not null.
        /// </summary>
        public virtual void Reset() {
            this.isFinished = false;
            this.isCancelled = false;
            this.hasStarted = false;
            this.message = string.Empty;
            this.localPath = string.Empty;
        }
    }
}
