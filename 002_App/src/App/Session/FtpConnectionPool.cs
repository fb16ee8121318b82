using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using App.Connections;
using App.Encoding;

using MELVALOR.Net;

namespace App.Session
{
	/// <summary>
	/// ThreadPoolクラス
	/// </summary>
	internal class FtpConnectionPool
	{
		/// <summary>
		/// 新しいクライアントを初期化したときに発生するイベント
		/// </summary>
		public event ClientConnectedHandler Connected;

		/// <summary>
		/// 新しいクライアントを初期化したときに発生するイベントのサインを表します。
		/// </summary>
		/// <param name="sender">イベントソースです。</param>
		/// <param name="e">イベントパラメータです。</param>
		public delegate void ClientConnectedHandler(object sender, ClientConnectedEventArgs e);

		/// <summary>
		/// 新しいクライアントを初期化したときに発生するイベントのパラメータを格納するクラスです。
		/// </summary>
		public class ClientConnectedEventArgs : EventArgs
		{
			/// <summary>初期化したクライアントを取得します</summary>
			public readonly FtpClient Client;
			/// <summary>ホスト名を取得します</summary>
			public readonly string Host;
			/// <summary>
			/// ClientConnectedEventArgsクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="client">初期化したクライアント</param>
			/// <param name="host">ホスト名</param>
			public ClientConnectedEventArgs(FtpClient client, string host)
			{
				this.Client = client;
				this.Host = host;
			}
		}

		/// <summary>
		/// クライアントの配列を返す際に発生するイベント
		/// </summary>
		public event ClientsReleasedHandler Released;

		/// <summary>
		/// クライアントの配列を返す際に発生するイベントのサインを表します。
		/// </summary>
		/// <param name="sender">イベントソースです。</param>
		/// <param name="e">イベントパラメータです。</param>
		public delegate void ClientsReleasedHandler(object sender, ClientsReleasedEventArgs e);

		/// <summary>
		/// クライアントの配列を返す際に発生するイベントのパラメータを格納するクラスです。
		/// </summary>
		public class ClientsReleasedEventArgs : EventArgs
		{
			/// <summary>クライアント配列を取得します</summary>
			public readonly FtpClient[] Clients;
			/// <summary>
			/// ClientsReleasedEventArgsクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="clients">クライアント配列</param>
			public ClientsReleasedEventArgs(FtpClient[] clients)
			{
				this.Clients = clients;
			}
		}

		/// <summary>
		/// カレントプロセスが転送している送信データサイズを取得します。
		/// </summary>
		public long TotalSendBytes
		{
			get
			{
				long ret = 0;
				// The totals sum the current workers only, so after the worker list is cleared
				// they drop back to zero.
				foreach (ConnectionWorker worker in this.workers)
				{
					if (worker.Client != null)
						ret += worker.Client.SendDataLength;
				}
				return ret;
			}
		}

		/// <summary>
		/// カレントプロセスが転送している受信データサイズを取得します。
		/// </summary>
		public long TotalReceiveBytes
		{
			get
			{
				long ret = 0;
				foreach (ConnectionWorker worker in this.workers)
				{
					if (worker.Client != null)
						ret += worker.Client.ReceiveDataLength;
				}
				return ret;
			}
		}

		/// <summary>
		/// このThreadPoolのメインクライアントを返します
		/// </summary>
		public FtpClient Client
		{

			// Throws when no worker exists, so RefreshListCache also needs at least one worker.
			get { return this.workers[0].Client; }
		}

		/// <summary>
		/// 処理するキュー
		/// </summary>
		private WorkQueue queue;
		/// <summary>
		/// 接続ごとのワーカー
		/// </summary>
		private List<ConnectionWorker> workers;

		private QueueWorker processor;

		/// <summary>
		/// ThreadPoolクラスのインスタンスを初期化します。
		/// </summary>
		public FtpConnectionPool(WorkQueue queue)
		{
			this.queue = queue;
			this.workers = new List<ConnectionWorker>();
			this.processor = new QueueWorker(this.queue);
		}

		/// <summary>
		/// メインの接続と転送用の接続を作り、それぞれのスレッドで接続させます。
		/// </summary>
		/// <param name="settings">接続情報</param>
		/// <returns>クライアントを作れなかった(サーバーのアドレスが分からない)ときは false</returns>
		public bool Connect(FtpSiteSettings settings)
		{
			for (int index = 0; index <= settings.ForwardConnectionCount; index++)
			{
				FtpClient client = this.InitClient(settings.ServerAddress, settings);
				if (client == null)
					return false;
				this.workers.Add(new ConnectionWorker(this.queue, client, Attributes.None, settings.ServerAddress, index == 0));
			}
			return true;
		}

		/// <summary>
		/// 一覧を見るための接続を作り、呼び出したスレッドで接続します。
		/// </summary>
		/// <param name="settings">接続情報</param>
		/// <returns>接続したクライアント。接続できなかったときは null</returns>
		public FtpClient Open(FtpSiteSettings settings)
		{
			FtpClient client = this.InitClient(settings.ServerAddress, settings);
			if (client == null)
				return null;
			try
			{
				if (client.Connect())
					return client;
			}
			catch (ServerConnectException)
			{
			}
			this.HandleDelete(new FtpClient[] { client });
			return null;
		}

		/// <summary>
		/// Open で作った接続を閉じます。
		/// </summary>
		public void Close(FtpClient client)
		{
			try { client.Close(); }
			catch { }
			this.HandleDelete(new FtpClient[] { client });
		}

		/// <summary>
		/// キャッシュのリフレッシュを行います。
		/// </summary>
		public void RefreshListCache()
		{
			this.Client.ListCacheRefresh();
		}

		/// <summary>
		/// プロセスの削除を行います
		/// </summary>
		public void ReleaseClients()
		{
			// Listeners of Released receive every client, including null ones, before the workers
			// are forgotten.
			List<FtpClient> deleteClients = new List<FtpClient>();
			foreach (ConnectionWorker worker in this.workers)
				deleteClients.Add(worker.Client);
			this.HandleDelete(deleteClients.ToArray());
			this.workers.Clear();
		}
		public void StartWorkers()
		{
			foreach (ConnectionWorker worker in this.workers)
			{
				worker.EnsureStarted();
			}
		}
		public void SignalWorkers()
		{
			foreach (ConnectionWorker worker in this.workers)
			{
				worker.Signal();
			}

		}
		public void CloseDataConnections()
		{
			foreach (ConnectionWorker worker in this.workers)
			{
				if (worker.Client != null)
					worker.Client.CloseDataConnection();
			}
		}

		public void WaitForDisconnect()
		{
			foreach (ConnectionWorker worker in this.workers)
			{
				// Polls and pumps the message loop (when this thread runs one) so the UI thread stays
				// responsive while each connection closes, then releases all workers. Mono clears
				// MessageLoop once a modal dialog has closed, so the window's own thread is asked too.
				while (worker.IsAlive)
				{
					Thread.Sleep(50);
					if (Application.MessageLoop || (Application.OpenForms.Count != 0 && !Application.OpenForms[0].InvokeRequired))
						Application.DoEvents();
				}
			}
			this.ReleaseClients();
		}
		/// <summary>
		/// 各クライアントに接続設定を適用します。
		/// </summary>
		/// <param name="settings">接続設定</param>
		public void CopyClientsTo(FtpSiteSettings settings)
		{
			foreach (ConnectionWorker worker in this.workers)
				settings.ApplyTo(worker.Client);
		}

		/// <summary>
		/// プロセスを生成して初期化した結果を返します
		/// </summary>
		/// <param name="host">ホスト名</param>
		/// <param name="settings">接続情報</param>
		/// <returns>生成して初期化したプロセス</returns>
		private FtpClient InitClient(string host, FtpSiteSettings settings)
		{
			FtpClient newClient;
			// Returns null when the settings produce no client, in which case neither Connected
			// nor the certificate handler is involved.
			if ((newClient = settings.ToFtpClient()) != null)
			{
				this.HandleCreate(newClient, host);
				// Certificate checks from every client are routed to the shared settings object,
				// so one decision applies to the whole pool.
				newClient.CertificateValidation
					+= (sender, e) => settings.ValidateCertificate(sender, e);
			}
			return newClient;
		}

		/// <summary>
		/// ThreadPoolの新規作成イベントハンドラを実行します
		/// </summary>
		/// <param name="client">初期化したクライアント</param>
		/// <param name="host">ホスト名</param>
		private void HandleCreate(FtpClient client, string host)
		{
			if (this.Connected != null)
				this.Connected(this, new ClientConnectedEventArgs(client, host));
		}
		/// <summary>
		/// ThreadPoolの削除イベントハンドラを実行して、ThreadPoolの管理を終了します。
		/// </summary>
		/// <param name="clients">クライアント配列</param>
		private void HandleDelete(FtpClient[] clients)
		{
			if (this.Released != null)
				this.Released(this, new ClientsReleasedEventArgs(clients));
		}
	}
}
