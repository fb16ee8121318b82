/*
 * Holds one FTP account. Each field tagged with a Setting attribute is read from and written to
 * the [Config] section of an INI file by the binder, and the constructor supplies the values of a
 * new account. Load attaches a file and fills the fields, the file rules and the certificate
 * validator in that order; Save writes them back and raises SettingsChanged, as does MarkDirty.
 * From these values it builds configured FtpClient objects and maps remote and local full names to
 * paths relative to the account's folders. It also compares local and remote timestamps, allowing
 * for a server time lag.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MELVALOR.Net;
using App.Binding;
using App.Config;

namespace App.Encoding
{
	#region 設定
	///<summary>
	///	FTPサーバー対応
	///</summary>
	internal class FtpSiteSettings
	{
		#region デリゲート、イベントハンドラ
			/// <summary>
			/// Backing delegate for SettingsChanged; Save and MarkDirty raise it.
			/// </summary>
			private EventHandler eventChanged;
			public event EventHandler SettingsChanged
			{
				add
				{
					this.eventChanged += value;
				}
				remove
				{
					this.eventChanged -= value;
				}
			}
			/// <summary>
			/// The field stays null while nobody subscribes, hence the check before invoking.
			/// </summary>
			private void OnChanged(EventArgs e)
			{
				if (this.eventChanged != null)
				{
					this.eventChanged(this, e);
				}
			}
		#endregion

		#region アクセスの利便性のためのフィールド
			/// <summary>
			/// Set by MarkDirty and cleared by Load and Save.
			/// </summary>
			private bool isDirty;
			/// <summary>
			/// Lazily built from LocalPortStart and LocalPortEnd by LocalPortEntry; MarkDirty drops
			/// it so that an edited range is picked up.
			/// </summary>
			private PortEntry localPortEntry;
			/// <summary>
			/// Null until Load or SaveAs attaches a file; IsStoreOpen reports this.
			/// </summary>
			private SettingsBinder store;
			private string statusText;
			private SyncActionSet fileRules;
			private CertificateValidator certificateValidator;
			/// <summary>
			/// LocalFolderName is the value as stored, and LocalFolderFullPath is the absolute form
			/// the LocalFolder setter derives from it.
			/// </summary>
			public string LocalFolderName;
			public string LocalFolderFullPath;
		#endregion

		#region プロパティ用のフィールド
			/// <summary>
			/// A new account starts at 1; Save raises it to 2 before writing.
			/// </summary>
			[Setting("SettingVersion")]		public int SettingVersion = 1;
			[Setting("AccountName")]			public string AccountName;
			[Setting("ServerAddress")]			public string ServerAddress;
			[Setting("ServerPort")]			public int ServerPort;
			[Setting("UserID")]				public string UserId;
			/// <summary>
			/// The attribute's second argument is Passive, the same value the constructor assigns.
			/// </summary>
			[Setting("ConnectionMode", ConnectionModes.Passive)]		public ConnectionModes ConnectionMode;
			[Setting("NLSTCommandOption")]		public string NlstCommandOption;
			[Setting("ListType")]				public ListType ListType;
			[Setting("FileNameCharset")]		public string FileNameCharset;
			[Setting("NoFullPathAccess")]		public bool NoFullPathAccess;
			[Setting("MsDosListStyle")]		public bool MsDosListStyle;
			[Setting("FirstDotFileCancel")]	public bool FirstDotFileCancel;
			[Setting("FirstDotFileHide")]		public bool FirstDotFileHide;
			[Setting("UploadProtected")]		public bool UploadProtected;
			[Setting("DownloadProtected")]		public bool DownloadProtected;
			[Setting("MirrorDeleteProtected")]	public bool MirrorDeleteProtected;
			[Setting("MultibyteFileProtected")]public bool MultibyteFileProtected;
			[Setting("InvalidFileNameProtected")]public bool InvalidFileNameProtected;
			[Setting("TimeOutInterval")]		public int TimeOutInterval;
			[Setting("StatusSubConnection")]	public bool StatusSubConnection;
			[Setting("DownForwardConnectionCount")]public int DownForwardConnectionCount;
			[Setting("UpForwardConnectionCount")]	public int UpForwardConnectionCount;
			[Setting("AutoCloseInterval")]		public int AutoCloseInterval;
			[Setting("RemoteFolder")]			public string RemoteFolder;
			/// <summary>
			/// The setter resolves a relative name against the working directory captured at
			/// start-up, so "data" becomes data under that directory. Path.Combine returns an
			/// absolute name unchanged. When DirectoryInfo raises NotSupportedException, the raw
			/// value is kept as the full path.
			/// </summary>
			[Setting("LocalFolder")]
			public string LocalFolder
			{
				get
				{
					return LocalFolderName;
				}
				set
				{
					LocalFolderName = value;
					DirectoryInfo localDirectory;
					string fullPath = Path.Combine(App.Config.AppContext.WorkingDirectory, LocalFolderName);
					try
					{
						localDirectory = new DirectoryInfo(fullPath);
					}
					catch (NotSupportedException)
					{
						LocalFolderFullPath = value;
						return;
					}
					LocalFolderFullPath = localDirectory.FullName;
				}
			}
			[Setting("LocalPortStart")]		public int LocalPortStart;
			[Setting("LocalPortEnd")]			public int LocalPortEnd;
			[Setting("FileUpDownTimeStampCheck")]public bool FileUpDownTimeStampCheck;
			[Setting("FileUpDownSizeCheck")]	public bool FileUpDownSizeCheck;
			[Setting("TimeStampCheckSecondCancel")]public bool TimeStampCheckSecondCancel;
			[Setting("SyncFileTimeStamp_Up")]	public bool SyncFileTimeStampUp;
			[Setting("SyncFileTimeStamp_Down")]	public bool SyncFileTimeStampDown;

			[Setting("UserOverwriteCheck")]	public bool UserOverwriteCheck;
			[Setting("ConnectionKeepAlive")]	public bool ConnectionKeepAlive;
			[Setting("ConnectionKeepAliveInterval")]	public int ConnectionKeepAliveInterval;
			[Setting("SendBufferSize")]		public int SendBufferSize;
			[Setting("ReceiveBufferSize")]		public int ReceiveBufferSize;
			[BindFlag(true)]
			[Setting("Password")]	public string Password;
			[Setting("ServerTimeLag")]			public int ServerTimeLag;
			[Setting("ChangePermissionDisable")]public bool ChangePermissionDisable;
			[Setting("ChangeUpCharsetDisable")]public bool ChangeUpCharsetDisable;
			[Setting("ChangeDownCharsetDisable")]	public bool ChangeDownCharsetDisable;
			[Setting("AnsyncPathDisable")]		public bool AsyncPathDisable;
			[Setting("AutoTransferTypeDisable")]	public bool AutoTransferTypeDisable;
			[Setting("TransferRetryMax")]		public int TransferRetryMax;
			[Setting("ConnectionModeAutoChange")]public bool ConnectionModeAutoChange;
			[Setting("DateTimeDetails")]		public bool DateTimeDetails;
			[Setting("ListTimeDifference")]	public int ListTimeDifference;
			[Setting("CommandTimeDifference")]	public int CommandTimeDifference;
			[Setting("DeleteToGarbagebox")]	public bool DeleteToGarbagebox;
			[Setting("CopyToGarbagebox")]		public bool CopyToGarbagebox;

			[Setting("IsEncrypted")]			public bool IsEncrypted;
			[Setting("AuthenticationProtocol")]public AuthenticationProtocols AuthenticationProtocol;
			[Setting("IsDataTransferEncrypted")]public bool IsDataTransferEncrypted;
			[Setting("NoCertificateValidation")]public bool NoCertificateValidation;
			[Setting("PassiveModeIPHold")]		public bool PassiveModeIpHold;
			[Setting("ActiveModeLocalAddress")]public bool ActiveModeLocalAddress;
			[Setting("ActiveModeLocalAddressText")]public string ActiveModeLocalAddressText;
		#endregion


		#region コンストラクタ
			/// <summary>
			/// Sets every default of a new account. The local folder is set through its property so
			/// that its full path is derived too, and the rule set is given this object.
			/// </summary>
			public FtpSiteSettings()
			{
			//設定ファイルのバージョン
				SettingVersion = 1;
				AccountName = "新しい設定";

			//接続状態
				ServerAddress = string.Empty;
				ServerPort = 21;
				ConnectionKeepAlive = false;
				ConnectionKeepAliveInterval = 60;

			//アカウント情報と特別なサーバー
				UserId = string.Empty;
				Password = string.Empty;
				RemoteFolder = "/";

			//FTP固有の接続環境
				ConnectionMode = ConnectionModes.Passive;
				ListType = ListType.Default;
				FileNameCharset = "sjis";
				NlstCommandOption = "-alL";
				NoFullPathAccess = false;
				MsDosListStyle = false;
				FirstDotFileCancel = true;
				FirstDotFileHide = true;
				UploadProtected = false;
				DownloadProtected = false;
				MirrorDeleteProtected = false;
				MultibyteFileProtected = false;
				InvalidFileNameProtected = true;

			//ネットワーク接続
				TimeOutInterval = 5;
				StatusSubConnection = true;
				DownForwardConnectionCount = 3;
				UpForwardConnectionCount = 3;
				AutoCloseInterval = 30;

			//ポートの範囲
				LocalPortStart = 5000;
				LocalPortEnd   = 10000;

			//ファイル整合性検査
				FileUpDownTimeStampCheck = true;
				FileUpDownSizeCheck = true;
				SyncFileTimeStampUp = false;
				SyncFileTimeStampDown = true;
				TimeStampCheckSecondCancel = false;
				UserOverwriteCheck = false;

			//パフォーマンス
				ReceiveBufferSize = 2048;
				SendBufferSize = 2048;

			//暗号化
				IsEncrypted = false;
				AuthenticationProtocol = AuthenticationProtocols.Automatic;
				IsDataTransferEncrypted = true;
				NoCertificateValidation = false;
				PassiveModeIpHold = false;
				ActiveModeLocalAddress = false;
				ActiveModeLocalAddressText = string.Empty;

				ServerTimeLag = 0;

				FileInfo executable = new FileInfo(Assembly.GetExecutingAssembly().Location);
				// Assigned through the property, not the field, so LocalFolderFullPath points at
				// the executable's folder.
				this.LocalFolder = executable.Directory.FullName;

				fileRules = new SyncActionSet(this);
				certificateValidator = new CertificateValidator();

			//エラー対応
				ChangePermissionDisable = false;
				AutoTransferTypeDisable = false;
				TransferRetryMax = 3;

				ConnectionModeAutoChange = false;
				DateTimeDetails = false;
				ListTimeDifference = 0;
				CommandTimeDifference = 9;
				DeleteToGarbagebox = false;
				CopyToGarbagebox = false;
			}
		#endregion

		#region パブリック。セーブ、ロード。

			#region ロード
			/// <summary>
			/// Reads the account file: the [Config] keys, then the rule lists and the remembered
			/// certificate. The file stays attached, so Save writes back to it.
			/// </summary>
			public void Load(string file)
			{
				OpenStore(file);
				store.LoadObject(this, "Config");
				// Runs after LoadObject, so the version passed is the one just read from the file
				// rather than the constructor's 1.
				fileRules.ApplyAll(store, SettingVersion);
				certificateValidator.LoadFromIni(store, SettingVersion);
				// Reading a file is not an edit, so the flag is cleared even though the fields
				// changed.
				isDirty = false;
			}

			/// <summary>
			/// Attaches the account file; the password goes through the codec, and the rule lists and
			/// certificate share the [Config] section.
			/// </summary>
			private void OpenStore(string file)
			{
				// Each call creates a new IniFile and replaces any store attached before.
				store = new IniFile(file);
				store.Codec = new StringProtector(AppConstants.AppName);
				store.Section = "Config";
			}
			#endregion

			#region セーブ
			/// <summary>
			/// Attaches the given file and saves to it.
			/// </summary>
			public void SaveAs(string file)
			{
				OpenStore(file);
				Save();
			}

			/// <summary>
			/// The file rules and validator are saved with the version read from the store before
			/// SettingVersion is raised to 2, so they can still see what format they loaded. Throws
			/// if no store is attached, since store is then null.
			/// </summary>
			public void Save()
			{
				fileRules.EvaluateAll(store, SettingVersion);
				certificateValidator.SaveToIni(store, SettingVersion);


				SettingVersion = 2;
				// All Setting fields, including SettingVersion now at 2, go into the [Config]
				// section of the attached file.
				store.SaveObject(this, "Config");
				isDirty = false;
				// Listeners are told of a save just as of an edit.
				OnChanged(EventArgs.Empty);
			}
			#endregion

			#region 更新フラグに対して


			/// <summary>
			/// Call after any edit. Dropping the cached PortEntry makes the next LocalPortEntry
			/// read use the current LocalPortStart and LocalPortEnd.
			/// </summary>
			public void MarkDirty()
			{
				localPortEntry = null;
				isDirty = true;
				OnChanged(EventArgs.Empty);
			}
			#endregion

		#endregion

		#region 単独でも使われるプロパティ。

			#region ローカルポートのプロパティ
				#region 読み取り
				/// <summary>
				/// Every client made by CreateClient gets this same instance until MarkDirty clears
				/// the cache.
				/// </summary>
				public PortEntry LocalPortEntry
				{
					get
					{
						if (localPortEntry == null)
						{
							localPortEntry = new PortEntry(LocalPortStart, LocalPortEnd);
						}
						return localPortEntry;
					}
				}
				#endregion
			#endregion
			#region 更新フラグのプロパティ
				#region 読み取り
				public bool IsDirty
				{
					get
					{
						return isDirty;
					}
				}
				#endregion
			#endregion
			#region 設定ファイルのプロパティ
				#region 読み取り
				public bool IsStoreOpen
				{
					get
					{
						return store != null;
					}
				}
				#endregion
			#endregion
			#region ステータスのプロパティ
				#region 読み取り
				public string StatusText
				{
					get
					{
						return statusText;
					}
				}
				#endregion
			#endregion

			#region フォワードコネクションのプロパティ
				#region 読み取り
				/// <summary>
				/// The larger of the two counts; for example, down 3 and up 5 gives 5, and equal
				/// counts give the down value.
				/// </summary>
				public int ForwardConnectionCount
				{
					get
					{
						if (this.DownForwardConnectionCount < this.UpForwardConnectionCount)
						{
							return UpForwardConnectionCount;
						}
						return DownForwardConnectionCount;
					}
				}
				#endregion
			#endregion

			#region ファイルのルールのプロパティ
				#region 読み取り
				public SyncActionSet FileRules
				{
					get
					{
						return fileRules;
					}
				}
			#endregion

			#endregion

			#region 証明書の検証のプロパティ
			public CertificateValidator CertificateValidator
			{
				get
				{
					return certificateValidator;
				}
			}
			#endregion

		#endregion

		#region ユーザー名
		private string GetUserName()
		{
			return SystemInformation.UserName;
		}
		#endregion

		#region FTPクライアントへの設定反映
		/// <summary>
		/// Copies the listing and timing options onto an existing client. A new list loader is
		/// created on every call, Unix style unless MsDosListStyle is set. Both time offsets are
		/// whole hours; for example, CommandTimeDifference 9 becomes 9:00:00.
		/// </summary>
		public void ApplyTo(FtpClient client)
		{
			client.ConnectionMode = ConnectionMode;
			client.ListType = ListType;
			client.NLSTCommandOption = NlstCommandOption;
			client.FileNameCharset = FileNameCharset;
			client.NoFullPathAccess = NoFullPathAccess;
			client.TimeOutInterval = TimeOutInterval;
			client.KeepAlive = ConnectionKeepAlive;
			client.KeepAliveInterval = ConnectionKeepAliveInterval;
			if (MsDosListStyle)
			{
				client.ListDataLoader = new MELVALOR.IO.MsdosListDataLoader();
			}
			else
			{
				client.ListDataLoader = new MELVALOR.IO.UnixListDataLoader();
			}
			client.DateTimeDetails = DateTimeDetails;
			// Must follow the loader assignment above; setting it earlier would put the offset on
			// the loader that is about to be replaced.
			client.ListDataLoader.TimeDifference = new TimeSpan(ListTimeDifference, 0, 0);
			client.TimeDifference = new TimeSpan(CommandTimeDifference, 0, 0);
		}

		/// <summary>
		/// A client for this server with the log-on, encryption, port and buffer settings and
		/// those of ApplyTo; null when the server address does not resolve.
		/// </summary>
		public FtpClient CreateClient()
		{
			// Null here means the address did not resolve, and the caller receives null rather
			// than a client.
			IPAddress address = InitializeIpAddress();
			if (address == null)
			{
				return null;
			}

			FtpClient client = new FtpClient(address, ServerPort);
			client.UserId = UserId;
			client.Password = Password;
			client.Logon = new DefaultLogon();
			// With encryption off, NoAuthentication is used whatever protocol is stored.
			client.AuthenticationProtocol = IsEncrypted ? AuthenticationProtocol : AuthenticationProtocols.NoAuthentication;
			client.IsDataTransferEncrypted = IsDataTransferEncrypted;
			client.NoCertificateValidation = NoCertificateValidation;
			client.PassiveModeIpHold = PassiveModeIpHold;
			IPAddress localAddress;
			// Text that does not parse as an address is ignored, and the client keeps its own
			// setting.
			if (ActiveModeLocalAddress && IPAddress.TryParse(ActiveModeLocalAddressText, out localAddress))
			{
				client.ActiveModeLocalAddress = localAddress;
			}
			client.LocalPortEntry = LocalPortEntry;
			client.SendBufferSize = SendBufferSize;
			client.ReceiveBufferSize = ReceiveBufferSize;
			// Runs last, after the log-on, encryption, port and buffer settings above.
			ApplyTo(client);
			return client;
		}

		/// <summary>
		/// The name the connection pool calls CreateClient by.
		/// </summary>
		public FtpClient ToFtpClient()
		{
			return CreateClient();
		}

		/// <summary>
		/// Asks the user about a server certificate through the validator, which remembers the
		/// answer for every client of this account.
		/// </summary>
		public void ValidateCertificate(object sender, CertificateValidationArgs e)
		{
			// Cancel is set when the validator rejects the certificate.
			e.Cancel = !certificateValidator.Validate(e.Certificate);
		}
		#endregion

		#region FileSystemInfoに影響されるメソッド
		/// <summary>
		/// Strips RemoteFolder from the front of the remote full name. When it ends in the
		/// separator, one separator is put back so the result stays rooted: "/pub/" on
		/// "/pub/a.txt" gives "/a.txt". A name outside the folder is returned unchanged.
		/// </summary>
		public string ToLocalPath(MELVALOR.IO.FileSystemInfo file)
		{
			string result;

			// ﾊﾟｽ名置換処理
			if (RemoteFolder.EndsWith(AppConstants.RemoteSeparator.ToString()))
			{
				result = (ReplacePrefix(file.FullName, RemoteFolder, AppConstants.RemoteSeparator.ToString(), AppConstants.RemoteSeparator));
			}
			else
			{
				// Without a trailing separator the separator after the folder is kept: "/pub" on
				// "/pub/a.txt" gives "/a.txt", and "/pub" itself gives an empty string.
				result = (ReplacePrefix(file.FullName, RemoteFolder, string.Empty, AppConstants.RemoteSeparator));
			}

			return result;
		}

		/// <summary>
		/// Maps a local full name the same way against LocalFolderFullPath, using the system
		/// separator. A DirectoryInfo also gets a trailing separator, so the folder itself, which
		/// maps to an empty string, comes out as a lone separator.
		/// </summary>
		public string ToLocalPath(FileSystemInfo file)
		{
			string result;

			// ﾊﾟｽ名置換処理
			if (LocalFolderFullPath.EndsWith(AppConstants.SystemSeparator.ToString()))
			{
				result = (ReplacePrefix(file.FullName, LocalFolderFullPath, AppConstants.SystemSeparator.ToString(), AppConstants.SystemSeparator));
			}
			else
			{
				result = (ReplacePrefix(file.FullName, LocalFolderFullPath, string.Empty, AppConstants.SystemSeparator));
			}

			if (file is DirectoryInfo && !result.EndsWith(AppConstants.SystemSeparator.ToString()))
			{
				result += AppConstants.SystemSeparator;
			}

			return result;
		}

		/// <summary>
		/// Replaces folder at the front of path; only a whole folder counts, so "/data" is not the
		/// front of "/data2/x".
		/// </summary>
		private static string ReplacePrefix(string path, string folder, string replacement, char separator)
		{
			// The comparison is ordinal, so case must match. A folder that ends in the separator,
			// or a path of the same length as the folder, needs no check of the following
			// character.
			if (!path.StartsWith(folder, StringComparison.Ordinal)
				|| (path.Length > folder.Length && folder[folder.Length - 1] != separator && path[folder.Length] != separator))
			{
				return path;
			}
			return replacement + path.Substring(folder.Length);
		}
		#endregion

		#region パブリック。DateTimeの拡張（サーバーとの間のタイムラグを考慮したDateTime比較）
		public bool IsTimeStampNewer(DateTime itemDateTimeLocal, DateTime itemDateTimeRemote)
		{
			// Both times are cut to whole seconds, so milliseconds never decide the result.
			DateTime cmdOrRcvDateTime = itemDateTimeLocal.Date + new TimeSpan(itemDateTimeLocal.Hour, itemDateTimeLocal.Minute, itemDateTimeLocal.Second);
			DateTime listDateTime = itemDateTimeRemote.Date + new TimeSpan(itemDateTimeRemote.Hour, itemDateTimeRemote.Minute, itemDateTimeRemote.Second);

			//サーバーとの時間差の範囲内
			if (cmdOrRcvDateTime.AddMinutes(0 - ServerTimeLag) < listDateTime && listDateTime < cmdOrRcvDateTime.AddMinutes(ServerTimeLag))
			{
				// The lag is in minutes and both bounds are exclusive. With a lag of 2 and a local
				// time of 10:00:00, a remote 10:01:59 counts as equal, while 10:02:00 falls
				// outside and is compared below. A lag of 0 leaves an empty window.
				return false;
			}

			//秒を無視して一致しているか否か
			if (TimeStampCheckSecondCancel && cmdOrRcvDateTime.AddSeconds(0 - cmdOrRcvDateTime.Second) == listDateTime.AddSeconds(0 - listDateTime.Second))
			{
				// With seconds ignored, 10:05:12 and 10:05:48 count as the same time and give
				// false.
				return false;
			}

			// True only when the remote time is later, so an older remote time also gives false.
			return cmdOrRcvDateTime < listDateTime;
		}
		#endregion

		#region プライベート。このクラスに限定したメソッド

		/// <summary>
		/// The pattern has no anchors, so the caller also requires the match to equal the whole
		/// address.
		/// </summary>
		private static Regex m_IpRegex = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");

		/// <summary>
		/// A dotted address is converted by hand and any other name goes to DNS, taking the first
		/// address returned. A DNS SocketException gives null. A part above 255 makes byte.Parse
		/// throw.
		/// </summary>
		private IPAddress InitializeIpAddress()
		{
			Match match = m_IpRegex.Match(ServerAddress);
			if (match.Success && match.Value.Equals(ServerAddress))
			{
				byte[] arrySegs = new byte[8];
				string[] arryStrings = ServerAddress.Split('.');
				for (int i = 0; i < 4; i++)
				{
					arrySegs[i] = byte.Parse(arryStrings[i]);
				}
				// The four parts fill the low half of an eight-byte array, and on a little-endian
				// machine BitConverter makes the first part the lowest byte, which IPAddress(long)
				// takes as the first octet.
				return new IPAddress(BitConverter.ToInt64(arrySegs, 0));
			}

			IPAddress result;
			try
			{
				result = Dns.GetHostAddresses(ServerAddress)[0];
			}
			catch (SocketException)
			{
				result = null;
			}
			return result;
		}
		#endregion

	}

	#endregion
}
