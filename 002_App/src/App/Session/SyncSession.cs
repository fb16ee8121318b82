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

		public long TotalBytes
		{
			get
			{
				// Read live from the pool, so the value changes while a transfer runs.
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
		
		private bool isRunning;
		private bool isConnected;

		private SessionChangedHandler accountChangedHandler;
		private FtpConnectionPool.ClientConnectedHandler connectedHandler;
		private FtpConnectionPool.ClientsReleasedHandler releasedHandler;
		private SessionDataHandler dataHandler;
		private System.EventHandler closedHandler;
		private App.Encoding.FtpSiteSettings account;
		private readonly App.Connections.WorkQueue queue;
		private readonly Sync.SyncStore store;
		private FtpConnectionPool pool;
		private readonly QueueWorker worker;
		private readonly App.Connections.ConnectionWatcher watcher;

		/// <summary>
		/// The pool, worker, watcher and store all share the same work queue.
		/// </summary>
		public SyncSession()
		{
			queue = new App.Connections.WorkQueue();
			pool = new FtpConnectionPool( queue );
			worker = new QueueWorker( queue );
			watcher = new App.Connections.ConnectionWatcher( queue );

			store = new Sync.SyncStore( queue );
			store.Failed += new System.EventHandler( OnStoreFailed );
			store.Succeeded += new System.EventHandler( OnStoreSucceeded );
			// The pool's connect and release events both go through UpdateState.
			pool.Connected += new FtpConnectionPool.ClientConnectedHandler( UpdateState );
			pool.Released += new FtpConnectionPool.ClientsReleasedHandler( UpdateState );
		}

		/// <summary>
		/// 転送処理を行う。
		/// </summary>
		public void StartTransfer()
		{
			PrepareTransfer();
			// Blocks until the pool disconnects, so the caller should not be on the UI thread.
			pool.WaitForDisconnect();
		}

		#region イベントの部品
		private void OnStoreFailed( object sender, System.EventArgs e )
		{
			// On failure the current file list is passed to the state update without raising
			// SessionStarted.
			isConnected = false;
			UpdateState( new FileListEventArgs( this.store.Files ) );
		}

		private void OnStoreSucceeded( object sender, System.EventArgs e )
		{
			isConnected = true;
			OnSessionStarted(System.EventArgs.Empty);
		}

		private void ReleaseOne()
		{
			// Returns one unit to the shared queue.
			queue.Release( 1 );
		}

		#endregion

		public class AccountEventArgs : System.EventArgs
		{
			public readonly App.Encoding.FtpSiteSettings Account;
			public AccountEventArgs( App.Encoding.FtpSiteSettings newEnv )
			{
				Account = newEnv;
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
