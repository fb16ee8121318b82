/*
 * Runs transfers for one account through a single work queue shared by the connection pool, the
 * worker, the watcher and the store. StartTransfer marks the session running, connects the pool
 * and has the store load its work, then waits until the pool disconnects; items left in the queue
 * bring up a retry prompt that either reconnects and waits again or clears the queue. Afterwards
 * DataRefreshed fires, the running flag drops, the store closes and StateChanged fires. Settings
 * replaces the account and closes the listing client, which Client reopens on first use on the
 * calling thread, and pool and store events are raised again with this session as sender.
 */
namespace App.Session
{
	internal partial class SyncSession
	{
		public event System.EventHandler SessionStarted;

		private void OnSessionStarted( System.EventArgs e )
		{
			if ( SessionStarted != null )
			{
				SessionStarted( this, e );
			}
		}

		public event System.EventHandler SessionStopped;


		private void OnSessionStopped( System.EventArgs e )
		{
			if ( SessionStopped != null )
			{
				SessionStopped( this, e );
			}
		}

		public event System.EventHandler DataRefreshed;


		private void OnDataRefreshed( System.EventArgs e )
		{
			if ( DataRefreshed != null )
			{
				DataRefreshed( this, e );
			}
		}

		/// <summary>
		/// アカウントを変更した時
		/// </summary>
		public event SessionChangedHandler SessionChanged
		{
			add { accountChangedHandler += value; }
			remove { accountChangedHandler -= value; }
		}

		/// <summary>
		/// 転送が終わり、転送した項目の一覧が届いた時
		/// </summary>
		public event SessionDataHandler TransferFinished
		{
			add { dataHandler += value; }
			remove { dataHandler -= value; }
		}

		/// <summary>
		/// 転送の実行状態が変わった時
		/// </summary>
		public event System.EventHandler StateChanged
		{
			add { stateChangedHandler += value; }
			remove { stateChangedHandler -= value; }
		}

		/// <summary>
		/// 接続を作った時
		/// </summary>
		public event FtpConnectionPool.ClientConnectedHandler ClientConnected
		{
			add { connectedHandler += value; }
			remove { connectedHandler -= value; }
		}

		/// <summary>
		/// 接続を手放した時
		/// </summary>
		public event FtpConnectionPool.ClientsReleasedHandler ClientsReleased
		{
			add { releasedHandler += value; }
			remove { releasedHandler -= value; }
		}

		/// <summary>
		/// 転送するアカウント。設定すると SessionChanged が発生する。
		/// </summary>
		public App.Encoding.FtpSiteSettings Settings
		{
			get
			{
				return account;
			}
			set
			{
				// 一覧を見るための接続は、前のアカウントのものを閉じる
				if ( client != null )
				{
					// The listing client belongs to the previous account, so it is closed before
					// the account changes.
					pool.Close( client );
					client = null;
				}
				account = value;
				// Raised even when the same account is assigned again, which UpdateState uses for
				// its reload.
				if ( accountChangedHandler != null )
				{
					accountChangedHandler( this, new AccountEventArgs( value ) );
				}
			}
		}

		/// <summary>
		/// 一覧を見るための接続。なければアカウントのサーバーにこのスレッドで接続する。
		/// アカウントがないか、接続できなかった時は null。
		/// </summary>
		public MELVALOR.Net.FtpClient Client
		{
			get
			{
				// Opened on first use; while the result is null, each later get tries again, and
				// with no account it stays null.
				if ( client == null && account != null )
				{
					client = pool.Open( account );
				}
				return client;
			}
		}

		/// <summary>
		/// 転送する項目の一覧と、その数
		/// </summary>
		public App.Connections.TransferStatistics Statistics
		{
			get
			{
				return store.Statistics;
			}
		}

		/// <summary>
		/// 転送用の接続が受信したバイト数
		/// </summary>
		public long TotalReceiveBytes
		{
			get
			{
				return pool.TotalReceiveBytes;
			}
		}

		public long TotalSendBytes
		{
			get
			{
				return pool.TotalSendBytes;
			}
		}

		public Sync.SyncStore AccountStore
		{
			get
			{
				return store;
			}
		}

		public bool IsRunning
		{
			get
			{
				return isRunning;
			}
		}		
		
		/// <summary>
		/// Set at the start of PrepareTransfer and cleared near the end of StartTransfer;
		/// UpdateState refuses to run while it is true.
		/// </summary>
		private bool isRunning;
		/// <summary>
		/// Records whether the store last reported success or failure.
		/// </summary>
		private bool isConnected;

		private SessionChangedHandler accountChangedHandler;
		private FtpConnectionPool.ClientConnectedHandler connectedHandler;
		private FtpConnectionPool.ClientsReleasedHandler releasedHandler;
		private SessionDataHandler dataHandler;
		private System.EventHandler stateChangedHandler;
		private App.Encoding.FtpSiteSettings account;
		private MELVALOR.Net.FtpClient client;
		private readonly App.Connections.WorkQueue queue;
		private readonly Sync.SyncStore store;
		private FtpConnectionPool pool;
		private readonly QueueWorker worker;
		private readonly App.Connections.ConnectionWatcher watcher;

		public SyncSession()
		{
			// Every component receives this same queue instance.
			queue = new App.Connections.WorkQueue();
			pool = new FtpConnectionPool( queue );
			worker = new QueueWorker( queue );
			watcher = new App.Connections.ConnectionWatcher( queue );

			store = new Sync.SyncStore( queue );
			store.Failed += new System.EventHandler( OnStoreFailed );
			store.Succeeded += new System.EventHandler( OnStoreSucceeded );
			// The pool's connect and release events both go through OnClientConnected and OnClientsReleased.
			pool.Connected += new FtpConnectionPool.ClientConnectedHandler( OnClientConnected );
			pool.Released += new FtpConnectionPool.ClientsReleasedHandler( OnClientsReleased );
		}

		/// <summary>
		/// 転送処理を行う。AccountStore に追加した処理で一覧を作り、すべての接続で処理する。
		/// </summary>
		public void StartTransfer()
		{
			PrepareTransfer();
			// Blocks until the pool disconnects; on the UI thread it pumps the message loop meanwhile.
			pool.WaitForDisconnect();
			// 接続できずに(接続が切れて)残った項目は、再接続して続けるか取り消す
			while ( !queue.IsEmpty )
			{
				// Any answer besides OK, or a reconnect that fails, clears the queue and ends the
				// loop; otherwise the session waits for the new connection to finish.
				if ( App.Config.MessageDialogs.ShowConnectFailedRetry() != System.Windows.Forms.DialogResult.OK || !pool.Connect( account ) )
				{
					queue.Clear( 0 );
					break;
				}
				pool.WaitForDisconnect();
			}
			// DataRefreshed is raised while isRunning is still true, and StateChanged only after
			// the store is closed.
			OnDataRefreshed( System.EventArgs.Empty );
			isRunning = false;
			store.Close();
			OnStateChanged( System.EventArgs.Empty );
		}

		/// <summary>
		/// 一覧を作る処理を AccountStore に追加して、転送処理を行う。
		/// </summary>
		public void AddTask( App.Listing.TransferTask task )
		{
			store.Add( task );
			// The whole transfer, including any retry prompts, runs before this returns.
			StartTransfer();
		}

		/// <summary>
		/// 接続を開いて、転送する項目の一覧をキューに渡す。
		/// </summary>
		private void PrepareTransfer()
		{
			// StateChanged is raised with isRunning already true, so listeners such as the refresh
			// menu item disable themselves.
			isRunning = true;
			OnStateChanged( System.EventArgs.Empty );
			// 前の一覧を消し、一覧を渡し終えるまで接続が仕事のないまま終わらないように1つ保留する
			store.Statistics.ClearAndNotify( 1 );
			try
			{
				// When connecting fails an error is shown, and the finally block still releases
				// the hold.
				if ( !pool.Connect( account ) )
				{
					App.Config.MessageDialogs.ShowServerAddressError();
					return;
				}
				OnSessionStopped( System.EventArgs.Empty );
				store.Load( pool.Client );
			}
			finally
			{
				// Releases the single hold taken by ClearAndNotify(1) on every path, including an
				// exception from Load.
				ReleaseOne();
			}
		}

		/// <summary>
		/// 接続先を更新する。転送中やアカウントがない時は false を返す。
		/// </summary>
		/// <param name="reload">アカウントを読み込み直したことにして SessionChanged を発生させる</param>
		public bool UpdateState( bool reload )
		{
			// With no account, or during a transfer, the update is refused and nothing is raised.
			if ( account == null || isRunning )
			{
				return false;
			}
			if ( reload )
			{
				// Assigning the same account again re-raises SessionChanged and closes the listing
				// client.
				Settings = account;
			}
			OnStateChanged( System.EventArgs.Empty );
			return true;
		}

		#region イベントの部品
		private void OnStoreFailed( object sender, System.EventArgs e )
		{
			// On failure the current file list is passed on as TransferFinished without raising
			// SessionStarted.
			isConnected = false;
			OnTransferFinished( new FileListEventArgs( this.store.Files ) );
		}

		private void OnStoreSucceeded( object sender, System.EventArgs e )
		{
			// Success marks the session connected and raises SessionStarted.
			isConnected = true;
			OnSessionStarted(System.EventArgs.Empty);
		}

		private void ReleaseOne()
		{
			queue.Release( 1 );
		}

		private void OnStateChanged( System.EventArgs e )
		{
			if ( stateChangedHandler != null )
			{
				stateChangedHandler( this, e );
			}
		}

		private void OnClientConnected( object sender, FtpConnectionPool.ClientConnectedEventArgs e )
		{
			if ( connectedHandler != null )
			{
				connectedHandler( this, e );
			}
		}

		private void OnClientsReleased( object sender, FtpConnectionPool.ClientsReleasedEventArgs e )
		{
			if ( releasedHandler != null )
			{
				releasedHandler( this, e );
			}
		}

		private void OnTransferFinished( FileListEventArgs e )
		{
			if ( dataHandler != null )
			{
				dataHandler( this, e );
			}
		}

		#endregion

		public class AccountEventArgs : System.EventArgs
		{
			public readonly App.Encoding.FtpSiteSettings Account;
			public AccountEventArgs( App.Encoding.FtpSiteSettings account )
			{
				Account = account;
			}
		}
		public delegate void SessionChangedHandler( object sender, AccountEventArgs e );
		public class FileListEventArgs : System.EventArgs
		{
			public readonly App.Files2.FileNode[] Files;
			public FileListEventArgs( App.Files2.FileNode[] files )
			{
				Files = files;
			}
		}
		public delegate void SessionDataHandler( object sender, FileListEventArgs e );

	}
}
