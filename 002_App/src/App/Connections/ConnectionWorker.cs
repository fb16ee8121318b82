/*
 * Runs a background thread that connects one FTP client, works through jobs from a shared work
 * queue until the queue is empty or the connection drops, and then closes the client. Jobs are
 * taken under the queue's AddLock. When no job can start yet but the queue is not empty, the
 * thread waits on that lock, and Signal wakes it with PulseAll. After each job, the queue is told
 * about the finished job and then released once.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using MELVALOR.Net;

using App.Tasks;
using App.Config;
using App.Encoding;

namespace App.Connections
{
	/// <summary>
	/// QueueClient の概要の説明です。
	/// </summary>
	public partial class ConnectionWorker
	{
			//
			//	通信を行うFtpClient
			//
			private MELVALOR.Net.FtpClient _client;

			//
			//	キューを管理するクラス
			//
			private WorkQueue _queue;

			//
			//	キューを処理するスレッド
			//
			private Thread _thread;

			//
			//	待機中のスレッドに通知されたか
			//
			private bool _signaled;

			//
			//	自身のUserName(=HostName)
			//		Client受け入れ時に必要
			//
			private string _name;

			//
			//	自身の同期情報
			//		Client受け入れ時に必要
			//
			private Attributes _syncOption;

			//
			//	エラーの番号の記録
			//
			private int _retryCount;

			private bool _isMain;

			public MELVALOR.Net.FtpClient Client { get { return _client; } }

			// 
			//				同期名を返す。
			// 
			public string Name { get { return _name; } }

			//
			//	エラーの番号のアクセス
			//
			public int RetryCount
			{
				get { return _retryCount; }
				set { _retryCount = value; }
			}

			public ConnectionWorker( WorkQueue queue , MELVALOR.Net.FtpClient client , Attributes syncOption , string name , bool isMain )
			{
				_isMain = isMain;

				_client = client;
				_queue = queue;
				_signaled = false;

				_name = name;

				_syncOption = syncOption;

				_retryCount = 0;

				//ここでスレッド作って終わり
				_thread = new Thread( new ThreadStart( Run ) );
				// Background thread, so it does not keep the process alive; because it starts in
				// the constructor, connecting begins as soon as the worker is created.
				_thread.IsBackground = true;
				_thread.Start();
			}

			//
			//	待機しているスレッドに通知する
			//
			public void Signal()
			{
				Monitor.Enter( _queue.AddLock );
				_signaled = true;
				Monitor.PulseAll( _queue.AddLock );
				Monitor.Exit( _queue.AddLock );
			}

			//
			//	スレッドが動いているか (接続を閉じるまで動く)
			//
			public bool IsAlive
			{
				get { return _thread.IsAlive; }
			}

			//
			//	スレッドがなければ起動する。
			//
			public void EnsureStarted()
			{
				if( _thread == null ) {
					_thread = new Thread( new ThreadStart( Run ) );
					_thread.IsBackground = true;
					_thread.Start();
				}
			}

			// 
			//				通信を切断する
			// 
			private void Disconnect() {
				try { _client.Close(); }
				catch { }
			}

			// 
			//				サーバーへ通信接続を行う
			// 
			private bool TryConnect() {
				try {
					return _client.Connect();
				}
				catch {
					return false;
				}
			}

			private void ExecuteJob( TransferJob job )
			{
				// A job's exception is logged and swallowed, so one failed job does not end the
				// worker loop.
				try { job.Run( _client ); }
				catch( Exception e ) { ExceptionStore.LogError( e ); }
			}

			// 
			//				接続してキューのジョブを処理し、キューが空になったら切断する
			// 
			private void Run()
			{
				// A failed or throwing connect ends the thread without taking any job.
				if( !TryConnect() ) {
					return;
				}
				TransferJob job;
				// 接続が切れたら、残りのジョブはほかの接続に任せる
				while( _client.Connected && ( job = TakeJob() ) != null ) {
					ExecuteJob( job );
					// 続けて処理するジョブを足してから、処理の終わりを数える
					_queue.Signal( job );
					_queue.Release( 1 );
				}
				Disconnect();
			}

			// 
			//				始めてよいジョブを待って取り出す。キューが空になったら null
			// 
			private TransferJob TakeJob()
			{
				Monitor.Enter( _queue.AddLock );
				try {
					while( true ) {
						TransferJob job = _queue.Dequeue();
						if( job != null ) return job;
						if( _queue.IsEmpty ) return null;
						// Wait releases AddLock while sleeping and reacquires it before the loop
						// retries Dequeue.
						Monitor.Wait( _queue.AddLock );
					}
				}
				finally {
					Monitor.Exit( _queue.AddLock );
				}
			}
	}
}
