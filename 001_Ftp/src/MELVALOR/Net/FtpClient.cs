using System;
using System.Collections;
using System.IO;
using System.Net;
using MELVALOR.IO;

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
		private string nlstCommandOption="-alL";
		private string fileNameCharset="sjis";
		private bool noFullPathAccess;
		private int timeOutInterval=5;
		private bool keepAlive;
		private int keepAliveInterval=60;
		private ListDataLoader listDataLoader=new UnixListDataLoader();
		private bool dateTimeDetails;
		private TimeSpan timeDifference=TimeSpan.Zero;
		#endregion

		private MessageLog messageLog=new MessageLog();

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
			get{throw new NotImplementedException();}
		}

		/// <summary>制御コネクションが暗号化されているか</summary>
		public bool IsEncrypted
		{
			get{throw new NotImplementedException();}
		}

		/// <summary>データコネクションで送ったバイト数</summary>
		public long SendDataLength
		{
			get{throw new NotImplementedException();}
		}

		/// <summary>データコネクションで受け取ったバイト数</summary>
		public long ReceiveDataLength
		{
			get{throw new NotImplementedException();}
		}

		/// <summary>送受信したコマンドとレスポンス</summary>
		public MessageLog MessageLog
		{
			get{return	messageLog;}
		}
		#endregion

		/// <summary>接続してログオンする</summary>
		/// <returns>ログオンを拒否されたらfalse</returns>
		/// <exception cref="ServerConnectException">接続できなかった</exception>
		public bool Connect()
		{
			throw new NotImplementedException();
		}

		/// <summary>ログオフして接続を閉じる</summary>
		public void Close()
		{
			throw new NotImplementedException();
		}

		/// <summary>転送中のデータコネクションを閉じ、転送をやめさせる</summary>
		public void CloseDataConnection()
		{
			throw new NotImplementedException();
		}

		/// <summary>フォルダの一覧のキャッシュを捨てる</summary>
		public void ListCacheRefresh()
		{
			throw new NotImplementedException();
		}

		#region MELVALOR.IOから使う操作
		internal void ListCacheRefresh(string directory)
		{
			throw new NotImplementedException();
		}

		/// <summary>フォルダの中のファイルとフォルダ。一覧はフォルダごとにキャッシュする。</summary>
		internal ArrayList List(string directory)
		{
			throw new NotImplementedException();
		}

		internal MemoryStream Download(MELVALOR.IO.FileInfo file)
		{
			throw new NotImplementedException();
		}

		internal void Upload(MELVALOR.IO.FileInfo file,string localPath,Stream stream)
		{
			throw new NotImplementedException();
		}

		internal void DeleteFile(MELVALOR.IO.FileInfo file)
		{
			throw new NotImplementedException();
		}

		internal void MakeDirectory(MELVALOR.IO.DirectoryInfo directory)
		{
			throw new NotImplementedException();
		}

		internal void RemoveDirectory(MELVALOR.IO.DirectoryInfo directory)
		{
			throw new NotImplementedException();
		}

		internal void SetTime(MELVALOR.IO.FileSystemInfo entry,DateTime time)
		{
			throw new NotImplementedException();
		}

		internal void SetPermission(MELVALOR.IO.FileSystemInfo entry,Permission permission)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
