/*
 * Public face of one FTP connection: it holds the settings, opens and closes the session through
 * an FtpContext, and carries out file and folder operations for the MELVALOR.IO objects. Every
 * operation that talks to the server takes the sync lock, so commands never interleave. The
 * keep-alive timer sends NOOP only when it can take that lock without waiting. Folder listings are
 * cached by folder path in listCache under their own lock. Each change on the server drops the
 * cached listings of the folders it touches, so the next List fetches them again. With
 * NoFullPathAccess, a path-based command first changes into the parent folder and then sends only
 * the name.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using MELVALOR.IO;
using MELVALOR.Net.Command;
using MELVALOR.PathString;
using Ftp.Commands;

namespace MELVALOR.Net
{
	/// <summary>
	/// FTPサーバーとの1本の接続
	/// </summary>
	/// <remarks>
	/// 1つのクライアントは1つのスレッドから使う。イベントはそのスレッドで発生する。
	/// </remarks>
	public class FtpClient
	{
		private IPEndPoint serverEndPoint;

		#region 接続の設定
		private string userId=string.Empty;
		private string password=string.Empty;
		private IFtpLogon logon;
		private AuthenticationProtocols authenticationProtocol=AuthenticationProtocols.NoAuthentication;
		private bool isDataTransferEncrypted=true;
		private bool noCertificateValidation;
		private bool passiveModeIpHold;
		private IPAddress activeModeLocalAddress;
		private PortEntry localPortEntry=new PortEntry(5000,10000);
		private int sendBufferSize=2048;
		private int receiveBufferSize=2048;
		#endregion

		#region 通信の設定
		private ConnectionModes connectionMode=ConnectionModes.Passive;
		private ListType listType=ListType.Default;
		/// <summary>
		/// Options added to NLST when ListType asks for it; the recursive kind appends R, giving
		/// "-alLR".
		/// </summary>
		private string nlstCommandOption="-alL";
		/// <summary>
		/// Name handed to Encoding.GetEncoding for file names on the control connection and in
		/// listings.
		/// </summary>
		private string fileNameCharset="sjis";
		private bool noFullPathAccess;
		/// <summary>
		/// Seconds, multiplied by 1000 wherever a socket timeout is set.
		/// </summary>
		private int timeOutInterval=5;
		private bool keepAlive;
		private int keepAliveInterval=60;
		private ListDataLoader listDataLoader=new UnixListDataLoader();
		private bool dateTimeDetails;
		private TimeSpan timeDifference=TimeSpan.Zero;
		#endregion

		private MessageLog messageLog=new MessageLog();
		private FtpContext context;
		// コマンドを1つずつ実行するためのロック
		private object sync=new object();
		// フォルダのパスごとの一覧
		private Hashtable listCache=new Hashtable();
		private Timer keepAliveTimer;
		// HELPで得たコマンド名
		private string[] helpLines;

		/// <summary>接続を始める</summary>
		public event EventHandler ConnectionOpening;
		/// <summary>接続してログオンした</summary>
		public event EventHandler ConnectionOpened;
		/// <summary>接続を閉じた</summary>
		public event EventHandler ConnectionClosed;
		/// <summary>サーバー証明書に信頼されない情報があった。NoCertificateValidationのときは発生しない。</summary>
		public event CertificateValidationHandler CertificateValidation;

		/// <param name="address">サーバーのIPアドレス</param>
		/// <param name="port">サーバーのポート</param>
		public FtpClient(IPAddress address,int port)
		{
			serverEndPoint=new IPEndPoint(address,port);
		}

		#region 接続の設定のプロパティ
		public string UserId
		{
			get{return	userId;}
			set{userId=value;}
		}

		public string Password
		{
			get{return	password;}
			set{password=value;}
		}

		/// <summary>ログオンとログオフの手順。nullならUSER/PASSとQUIT。</summary>
		public IFtpLogon Logon
		{
			get{return	logon;}
			set{logon=value;}
		}

		public AuthenticationProtocols AuthenticationProtocol
		{
			get{return	authenticationProtocol;}
			set{authenticationProtocol=value;}
		}

		/// <summary>暗号化した接続ではデータコネクションも暗号化する(PBSZ 0、PROT P)</summary>
		public bool IsDataTransferEncrypted
		{
			get{return	isDataTransferEncrypted;}
			set{isDataTransferEncrypted=value;}
		}

		/// <summary>サーバー証明書を検証せずに受け入れる</summary>
		public bool NoCertificateValidation
		{
			get{return	noCertificateValidation;}
			set{noCertificateValidation=value;}
		}

		/// <summary>PASVの応答のアドレスを使わず、制御コネクションのアドレスに接続する</summary>
		public bool PassiveModeIpHold
		{
			get{return	passiveModeIpHold;}
			set{passiveModeIpHold=value;}
		}

		/// <summary>PORTで知らせるアドレス。nullなら制御コネクションのローカルアドレス。</summary>
		public IPAddress ActiveModeLocalAddress
		{
			get{return	activeModeLocalAddress;}
			set{activeModeLocalAddress=value;}
		}

		/// <summary>PORTで待ち受けるポートの範囲</summary>
		public PortEntry LocalPortEntry
		{
			get{return	localPortEntry;}
			set{localPortEntry=value;}
		}

		public int SendBufferSize
		{
			get{return	sendBufferSize;}
			set{sendBufferSize=value;}
		}

		public int ReceiveBufferSize
		{
			get{return	receiveBufferSize;}
			set{receiveBufferSize=value;}
		}
		#endregion

		#region 通信の設定のプロパティ
		public ConnectionModes ConnectionMode
		{
			get{return	connectionMode;}
			set{connectionMode=value;}
		}

		public ListType ListType
		{
			get{return	listType;}
			set{listType=value;}
		}

		public string NLSTCommandOption
		{
			get{return	nlstCommandOption;}
			set{nlstCommandOption=value;}
		}

		/// <summary>ファイル名の文字コードの名前</summary>
		public string FileNameCharset
		{
			get{return	fileNameCharset;}
			set{fileNameCharset=value;}
		}

		/// <summary>フォルダを1つずつCWDで移動し、名前だけをコマンドで送る</summary>
		public bool NoFullPathAccess
		{
			get{return	noFullPathAccess;}
			set{noFullPathAccess=value;}
		}

		/// <summary>応答を待つ秒数</summary>
		public int TimeOutInterval
		{
			get{return	timeOutInterval;}
			set{timeOutInterval=value;}
		}

		/// <summary>通信がない間もNOOPを送る</summary>
		public bool KeepAlive
		{
			get{return	keepAlive;}
			set{keepAlive=value;}
		}

		/// <summary>NOOPを送る間隔の秒数</summary>
		public int KeepAliveInterval
		{
			get{return	keepAliveInterval;}
			set{keepAliveInterval=value;}
		}

		public ListDataLoader ListDataLoader
		{
			get{return	listDataLoader;}
			set{listDataLoader=value;}
		}

		/// <summary>ファイルの時刻をMDTMコマンドで秒まで取る</summary>
		public bool DateTimeDetails
		{
			get{return	dateTimeDetails;}
			set{dateTimeDetails=value;}
		}

		/// <summary>MDTMコマンドの時刻と、この端末の時刻との差</summary>
		public TimeSpan TimeDifference
		{
			get{return	timeDifference;}
			set{timeDifference=value;}
		}
		#endregion

		#region 状態
		public bool Connected
		{
			get{return	context!=null&&context.Connected;}
		}

		/// <summary>制御コネクションが暗号化されているか</summary>
		public bool IsEncrypted
		{
			get{return	context!=null&&context.IsEncrypted;}
		}

		/// <summary>データコネクションで送ったバイト数</summary>
		public long SendDataLength
		{
			get{return	context==null?0:context.SendDataLength;}
		}

		/// <summary>データコネクションで受け取ったバイト数</summary>
		public long ReceiveDataLength
		{
			get{return	context==null?0:context.ReceiveDataLength;}
		}

		/// <summary>送受信したコマンドとレスポンス</summary>
		public MessageLog MessageLog
		{
			get{return	messageLog;}
		}

		internal Encoding FileNameEncoding
		{
			// The encoding is looked up on every read, so a listing uses the current
			// FileNameCharset, while a context keeps the encoding it took when created; an unknown
			// name throws from GetEncoding.
			get{return	Encoding.GetEncoding(fileNameCharset);}
		}
		#endregion

		/// <summary>接続してログオンする</summary>
		/// <returns>ログオンを拒否されたらfalse</returns>
		/// <exception cref="ServerConnectException">接続できなかった</exception>
		public bool Connect()
		{
			lock(sync)
			{
				if(ConnectionOpening!=null)ConnectionOpening(this,EventArgs.Empty);

				try
				{
					// A new context replaces any earlier one, and a failed connect becomes a
					// ServerConnectException.
					context=new FtpContext(this,serverEndPoint);
				}
				catch(SocketException exception)
				{
					throw new ServerConnectException("サーバーに接続できませんでした。",exception);
				}

				// HELP results belong to one session, so they are cleared for the new connection.
				helpLines=null;

				try
				{
					// With implicit TLS, the handshake happens before any FTP reply is read.
					if(authenticationProtocol==AuthenticationProtocols.Implicit)context.StartTls();

					ListCommand greeting=new ListCommand();

					Run(greeting);

					// The first reply must start with the service-ready code; any other greeting
					// ends the connect with its text as the message.
					if(!greeting.ResponseText.StartsWith(((int)ReplyCode.ServiceReady).ToString()))
						throw new ServerConnectException(greeting.ResponseText,null);

					// Explicit and automatic TLS are negotiated after the greeting and before
					// logon, so the password is sent encrypted when AUTH succeeds.
					if(authenticationProtocol!=AuthenticationProtocols.Implicit&&authenticationProtocol!=AuthenticationProtocols.NoAuthentication)
						StartExplicitTls();

					if(!LogOn())
					{
						// A refused logon closes the connection but returns false instead of
						// throwing.
						context.Close();
						return false;
					}

					// データコネクションも暗号化するか。AUTH SSLではサーバーが暗号化を始めているので、しないときもPROTで知らせる。
					if(context.IsEncrypted&&context.Send("PBSZ 0").Code==ReplyCode.CommandOk&&
						context.Send(isDataTransferEncrypted?"PROT P":"PROT C").Code==ReplyCode.CommandOk&&isDataTransferEncrypted)
						context.ProtectData();

					new SystemTypeCommand().Run(context);
				}
				catch(Exception exception)
				{
					// Only I/O, TLS, FTP and connect errors are closed and turned into
					// ServerConnectException; other exceptions pass through unchanged.
					if(!(exception is IOException||exception is AuthenticationException||exception is FtpError||exception is ServerConnectException))throw;

					context.Close();

					if(exception is ServerConnectException)throw;
					throw new ServerConnectException("サーバーに接続できませんでした。\r\n"+exception.Message,exception);
				}

				// The timer first fires after one interval and then every KeepAliveInterval
				// seconds, and it is created only after a successful logon.
				if(keepAlive)keepAliveTimer=new Timer(KeepAliveTick,null,keepAliveInterval*1000,keepAliveInterval*1000);

				if(ConnectionOpened!=null)ConnectionOpened(this,EventArgs.Empty);

				return true;
			}
		}

		/// <summary>AUTH TLSまたはAUTH SSLで制御コネクションを暗号化する</summary>
		private void StartExplicitTls()
		{
			string[] requests;

			switch(authenticationProtocol)
			{
				case AuthenticationProtocols.ExplicitTLS:
					requests=new string[]{"AUTH TLS"};
					break;
				case AuthenticationProtocols.ExplicitSSL:
					requests=new string[]{"AUTH SSL"};
					break;
				default:
					// Automatic tries AUTH TLS first and then AUTH SSL, and stops at the first one
					// the server accepts.
					requests=new string[]{"AUTH TLS","AUTH SSL"};
					break;
			}

			foreach(string request in requests)
			{
				FtpResponse response=context.Send(request);

				if(response.Code==ReplyCode.SecurityDataExchangeComplete)
				{
					context.StartTls();
					return;
				}

				// 自動のときは、暗号化できなければそのまま続ける
				if(authenticationProtocol!=AuthenticationProtocols.Automatic)
					throw new FtpError(response,request,"暗号化通信を開始できませんでした。");
			}
		}

		/// <summary>USERとPASSでログオンする</summary>
		/// <returns>ログオンを拒否されたらfalse</returns>
		private bool LogOn()
		{
			string user=userId;
			string pass=password;

			// IFtpLogonがユーザー名とパスワードを返さなければ、クライアントの設定を使う
			if(logon!=null)
			{
				string logonUser,logonPass;

				// Initialize is called on every logon, before Connection is asked for credentials
				// for the server address.
				logon.Initialize();
				if(logon.Connection(serverEndPoint.Address.ToString(),out logonUser,out logonPass))
				{
					user=logonUser;
					pass=logonPass;
				}
			}

			string request="USER "+user;
			FtpResponse response=context.Send(request);

			// PASS is sent only when USER is answered with the need-password code; a server that
			// logs in on USER alone is accepted as well.
			if(response.Code==ReplyCode.NeedPassword)
			{
				request="PASS "+pass;
				response=context.Send(request);
			}

			// Only a missing reply throws; any other refusal returns false through the final
			// check.
			if(response.Code==ReplyCode.Timeout)
				throw new FtpError(response,request,"サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");

			return response.Code==ReplyCode.LoggedIn;
		}

		private void KeepAliveTick(object state)
		{
			// コマンドの実行中は送らない
			if(!Monitor.TryEnter(sync))return;

			try
			{
				// Connected is checked because the timer can fire after the connection has
				// dropped; the NOOP reply is read and discarded.
				if(Connected)context.Send("NOOP");
			}
			finally
			{
				Monitor.Exit(sync);
			}
		}

		internal bool OnCertificateValidation(X509Certificate certificate)
		{
			CertificateValidationArgs args=new CertificateValidationArgs(certificate);

			if(CertificateValidation!=null)CertificateValidation(this,args);

			// With no handlers, Cancel stays false and the certificate is accepted.
			return !args.Cancel;
		}

		/// <summary>ログオフして接続を閉じる</summary>
		public void Close()
		{
			lock(sync)
			{
				// The timer is disposed even when not connected, so Close always stops keep-alive.
				if(keepAliveTimer!=null)keepAliveTimer.Dispose();
				keepAliveTimer=null;

				if(!Connected)return;

				try
				{
					if(logon!=null)new LogoffCommand(logon).Run(context);
					else context.Send("QUIT");
				}
				finally
				{
					// The context is closed even when the logoff command throws.
					context.Close();
				}

				if(ConnectionClosed!=null)ConnectionClosed(this,EventArgs.Empty);
			}
		}

		/// <summary>転送中のデータコネクションを閉じ、転送をやめさせる</summary>
		public void CloseDataConnection()
		{
			// Unlike the other operations, this takes no lock, because the transfer it breaks off
			// holds sync; context is read into a local only once.
			FtpContext current=context;

			if(current!=null)current.CloseData();
		}

		/// <summary>フォルダの一覧のキャッシュを捨てる</summary>
		public void ListCacheRefresh()
		{
			lock(listCache)
			{
				listCache.Clear();
			}
		}

		#region MELVALOR.IOから使う操作
		internal void ListCacheRefresh(string directory)
		{
			lock(listCache)
			{
				listCache.Remove(directory);
			}
		}

		/// <summary>キャッシュにある一覧から探す</summary>
		internal MELVALOR.IO.FileSystemInfo FindCached(string fullName)
		{
			lock(listCache)
			{
				// The cache key is the parent folder path, so only entries whose folder listing is
				// cached can be found.
				ArrayList entries=(ArrayList)listCache[MELVALOR.IO.Path.GetDirectoryName(fullName)];

				if(entries!=null)
					foreach(MELVALOR.IO.FileSystemInfo entry in entries)
						if(entry.FullName==fullName)return entry;
			}

			return null;
		}

		/// <summary>フォルダの中のファイルとフォルダ。一覧はフォルダごとにキャッシュする。</summary>
		internal ArrayList List(string directory)
		{
			lock(sync)
			{
				lock(listCache)
				{
					// A hit returns the cached list itself without contacting the server.
					if(listCache.ContainsKey(directory))return (ArrayList)listCache[directory];
				}

				RemotePath path=new RemotePath(directory);

				// 1つずつ移動するときは、そのフォルダに移って一覧を取る
				if(noFullPathAccess)
				{
					// With NoFullPathAccess, the listing command is sent without a path after
					// changing into the folder, so DownloadTransfer gets null.
					ChangeDirectory(directory);
					path=null;
				}

				// Listings are fetched in ASCII mode, and that TYPE stays set until a later
				// transfer sets its own.
				Run(new SetTransferTypeCommand(TransferTypes.Ascii));

				DownloadTransfer transfer=new DownloadTransfer(context,path);

				switch(listType)
				{
					case ListType.NList:
						transfer.Verb="NLST "+nlstCommandOption;
						break;
					case ListType.NListWithR:
						transfer.Verb="NLST "+nlstCommandOption+"R";
						break;
					default:
						transfer.Verb="LIST";
						break;
				}

				Run(transfer);

				// The buffer is decoded with the file-name charset and parsed relative to the
				// requested folder, which may yield several folders for a recursive listing.
				Hashtable folders=listDataLoader.Load(this,directory,new StreamReader(transfer.Buffer,FileNameEncoding));

				// Second-level times are fetched only for the requested folder, not for the
				// subfolders of a recursive listing.
				if(dateTimeDetails)ReceiveModifyTimes((ArrayList)folders[directory]);

				lock(listCache)
				{
					foreach(DictionaryEntry folder in folders)listCache[folder.Key]=folder.Value;
				}

				// Load always adds the requested folder, so this is never null; at worst it is an
				// empty list.
				return (ArrayList)folders[directory];
			}
		}

		/// <summary>サーバーがMDTMを受け付けるなら、ファイルの時刻を秒まで取る</summary>
		private void ReceiveModifyTimes(ArrayList entries)
		{
			if(helpLines==null)
			{
				HelpCommand help=new HelpCommand();

				// HELP is asked once per connection; if it fails, an empty list stops further
				// attempts and MDTM is skipped.
				helpLines=help.Run(context)?help.HelpLines:new string[0];
			}

			if(Array.IndexOf(helpLines,"MDTM")<0)return;

			foreach(MELVALOR.IO.FileSystemInfo entry in entries)
			{
				// Only files are queried; folders keep their listed time.
				if(!(entry is MELVALOR.IO.FileInfo))continue;

				FtpResponse response=context.Send("MDTM "+(noFullPathAccess?entry.Name:entry.FullName));
				DateTime time;

				// Only a file-status reply whose message parses as a 14-digit yyyyMMddHHmmss stamp
				// updates the time; otherwise the listed time stays.
				if(response.Code==ReplyCode.FileStatus&&DateTime.TryParseExact(response.GetMessage(ReplyCode.FileStatus).Trim(),"yyyyMMddHHmmss",
					CultureInfo.InvariantCulture,DateTimeStyles.None,out time))
					entry.SetTime(time+timeDifference);
			}
		}

		internal MemoryStream Download(MELVALOR.IO.FileInfo file)
		{
			lock(sync)
			{
				RemotePath path=Target(file.FullName);

				// The TYPE comes from the FileInfo, which defaults to binary.
				Run(new SetTransferTypeCommand(file.TransferType));

				DownloadTransfer transfer=new DownloadTransfer(context,path);

				transfer.ConnectionMode=file.ConnectionMode;
				Run(transfer);

				// The whole file is held in memory before this returns.
				return transfer.Buffer;
			}
		}

		internal void Upload(MELVALOR.IO.FileInfo file,string localPath,Stream stream)
		{
			lock(sync)
			{
				RemotePath path=Target(file.FullName);

				Run(new SetTransferTypeCommand(file.TransferType));

				UploadTransfer transfer=new UploadTransfer(context,localPath,path);

				transfer.ConnectionMode=file.ConnectionMode;
				// A given stream is copied from its current position into the upload buffer before
				// any command is sent.
				if(stream!=null)stream.CopyTo(transfer.Buffer);
				try
				{
					Run(transfer);
				}
				finally
				{
					// The parent's cached listing is dropped in the finally, so even a failed or
					// partial upload forces a fresh listing.
					ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(file.FullName));
				}
			}
		}

		internal void DeleteFile(MELVALOR.IO.FileInfo file)
		{
			lock(sync)
			{
				// Request throws on any reply but the expected one, so the cache is cleared only
				// after a successful delete.
				Request("DELE "+Argument(Target(file.FullName)),ReplyCode.FileActionOk);
				ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(file.FullName));
			}
		}

		internal void Rename(MELVALOR.IO.FileSystemInfo entry,string destName)
		{
			lock(sync)
			{
				Request("RNFR "+Argument(Target(entry.FullName)),ReplyCode.FileActionPending);
				// RNFR must get the pending code before RNTO is sent, and both the old and new
				// parent listings are dropped afterwards.
				Request("RNTO "+Argument(Target(destName)),ReplyCode.FileActionOk);
				ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(entry.FullName));
				ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(destName));
			}
		}

		internal void MakeDirectory(MELVALOR.IO.DirectoryInfo directory)
		{
			lock(sync)
			{
				// MakeDirectoryCommand gets an absolute path; with NoFullPathAccess the parent
				// folder is entered first.
				if(noFullPathAccess)ChangeDirectory(MELVALOR.IO.Path.GetDirectoryName(directory.FullName));

				Run(new MakeDirectoryCommand(new DirectoryPath(directory.FullName,PathKind.Absolute)));
				ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(directory.FullName));
			}
		}

		internal void RemoveDirectory(MELVALOR.IO.DirectoryInfo directory)
		{
			lock(sync)
			{
				Request("RMD "+Argument(Target(directory.FullName)),ReplyCode.FileActionOk);
				ListCacheRefresh(MELVALOR.IO.Path.GetDirectoryName(directory.FullName));
				// The removed folder's own listing is dropped too, besides its parent's.
				ListCacheRefresh(directory.FullName);
			}
		}

		internal void SetTime(MELVALOR.IO.FileSystemInfo entry,DateTime time)
		{
			lock(sync)
			{
				// TransferOptions carries timeDifference so the command can turn the local time
				// into server time.
				Run(new SetFileTimeCommand(Target(entry.FullName),time,new TransferOptions(timeDifference)));
			}
		}

		internal void SetPermission(MELVALOR.IO.FileSystemInfo entry,Permission permission)
		{
			lock(sync)
			{
				// The octal code comes first, then the target, as in "SITE CHMOD 644 name".
				Request("SITE CHMOD "+permission.PermissionCode+" "+Argument(Target(entry.FullName)),ReplyCode.CommandOk);

				MELVALOR.IO.FileSystemInfo cached=FindCached(entry.FullName);

				if(cached!=null)cached.SetPermission(permission);
			}
		}
		#endregion

		#region コマンドの実行
		/// <summary>コマンドで送るパス。1つずつ移動するときは、親フォルダに移って名前だけを送る。</summary>
		private RemotePath Target(string fullName)
		{
			// Without NoFullPathAccess the full path is sent; otherwise a CWD into the parent is
			// sent first, and only the name follows in the command.
			if(!noFullPathAccess)return new RemotePath(fullName);

			ChangeDirectory(MELVALOR.IO.Path.GetDirectoryName(fullName));

			return new RemotePath(fullName,PathKind.Relative);
		}

		private static string Argument(RemotePath path)
		{
			return path.Kind==PathKind.Relative?path.Name:path.FullName;
		}

		private void ChangeDirectory(string directory)
		{
			Run(new ChangeDirectoryCommand(new DirectoryPath(directory,PathKind.Absolute)));
		}

		/// <exception cref="FtpError">コマンドが失敗した</exception>
		private void Run(FtpCommand command)
		{
			// Turns the command's false result into an exception by throwing its stored FtpError.
			if(!command.Run(context))throw command.Error;
		}

		/// <exception cref="FtpError">応答がsuccessのどれでもなかった</exception>
		private FtpResponse Request(string request,params ReplyCode[] success)
		{
			FtpResponse response=context.Send(request);

			// No caller passes Timeout among the accepted codes, so a missing reply also throws.
			if(Array.IndexOf(success,response.Code)<0)throw new FtpError(response,request);

			return response;
		}
		#endregion
	}
}
