/*
 * Owns one control connection and the session on it. It connects with a timeout, sends commands,
 * reads single- or multi-line replies, can wrap the stream in TLS, and keeps at most one data
 * connection at a time. A transfer calls OpenData before sending its command, then AcceptData for
 * the stream, Copy to move and count bytes, and CloseData. The byte counters are read from other
 * threads through Interlocked.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MELVALOR.Net.DataConnection;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// 制御コネクションと、その上で続くセッションの状態
	/// </summary>
	internal class FtpContext
	{
		private FtpClient client;
		private TcpClient control;
		private Stream stream;
		private Encoding encoding;
		private X509Certificate certificate;
		private bool dataEncrypted;
		private FileDates fileDates;
		private DirectoryPath currentDirectory=new DirectoryPath();

		private DataChannel dataChannel;
		private Stream dataStream;
		private long sendDataLength;
		private long receiveDataLength;

		/// <summary>フォルダを1つずつ移動するか</summary>
		public bool NoFullPathAccess
		{
			get{return	client.NoFullPathAccess;}
		}

		/// <summary>サーバー上の現在のフォルダ</summary>
		public DirectoryPath CurrentDirectory
		{
			get{return	currentDirectory;}
			set{currentDirectory=value;}
		}

		public FileDates FileDates
		{
			get{return	fileDates;}
		}

		public bool Connected
		{
			get{return	control.Client!=null&&control.Connected;}
		}

		/// <summary>制御コネクションが暗号化されているか</summary>
		public bool IsEncrypted
		{
			// Encryption is judged by whether StartTls recorded a server certificate.
			get{return	certificate!=null;}
		}

		public long SendDataLength
		{
			get{return	Interlocked.Read(ref sendDataLength);}
		}

		public long ReceiveDataLength
		{
			get{return	Interlocked.Read(ref receiveDataLength);}
		}

		/// <exception cref="SocketException">接続できなかった</exception>
		public FtpContext(FtpClient client,IPEndPoint endPoint)
		{
			this.client=client;
			fileDates=new FileDates(client);
			encoding=client.FileNameEncoding;

			control=new TcpClient(endPoint.AddressFamily);

			IAsyncResult result=control.BeginConnect(endPoint.Address,endPoint.Port,null,null);

			// Waiting on the BeginConnect handle limits the connect to TimeOutInterval seconds; on
			// expiry the socket is closed and a TimedOut SocketException is thrown, which
			// FtpClient.Connect wraps.
			if(!result.AsyncWaitHandle.WaitOne(client.TimeOutInterval*1000))
			{
				control.Close();
				throw new SocketException((int)SocketError.TimedOut);
			}
			control.EndConnect(result);

			// Later control reads time out after the same number of seconds, which makes Send
			// return a Timeout reply.
			control.ReceiveTimeout=client.TimeOutInterval*1000;
			stream=control.GetStream();
		}

		#region 制御コネクション
		/// <summary>要求を送り、応答を受け取る</summary>
		/// <param name="request">送る要求。nullなら応答を受け取るだけ。</param>
		/// <returns>応答。応答がなければコードはTimeout。</returns>
		public FtpResponse Send(string request)
		{
			try
			{
				if(request!=null)
				{
					byte[] bytes=encoding.GetBytes(request+"\r\n");

					// PASS lines are logged masked, and the request is written to the stream only
					// after it is logged.
					client.MessageLog.Add(new MessageArgs(MessageTypes.Command,request.StartsWith("PASS ")?"PASS ********":request));
					stream.Write(bytes,0,bytes.Length);
					stream.Flush();
				}

				// 複数行の応答は"コード-"で始まり、"コード "で始まる行で終わる
				string line=ReadLine();
				string text=line+"\r\n";

				// For a first line "211-Features" the loop reads until a line starting with "211
				// "; the code parsed below comes from that last line.
				if(line.Length>3&&line[3]=='-')
				{
					string last=line.Substring(0,3)+" ";

					do
					{
						line=ReadLine();
						text+=line+"\r\n";
					}
					while(!line.StartsWith(last));
				}

				client.MessageLog.Add(new MessageArgs(MessageTypes.Response,text));

				return new FtpResponse((ReplyCode)int.Parse(line.Substring(0,3)),text);
			}
			catch(Exception exception)
			{
				// Read failures, a short line or an unparsable code, and a closed stream all
				// become a Timeout reply instead of an exception, so callers only check Code.
				if(!(exception is IOException||exception is FormatException||exception is ObjectDisposedException||exception is ArgumentException))throw;

				return new FtpResponse(ReplyCode.Timeout,null);
			}
		}

		/// <summary>転送の終わりの応答を受け取る。サーバーはデータをすべて受け取るまで応答しないので、時間切れにしない。</summary>
		public FtpResponse ReceiveTransferEnd()
		{
			// A ReceiveTimeout of 0 means wait without limit; the finally restores the normal
			// timeout even if reading fails.
			control.ReceiveTimeout=0;

			try
			{
				return Send(null);
			}
			finally
			{
				control.ReceiveTimeout=client.TimeOutInterval*1000;
			}
		}

		private string ReadLine()
		{
			MemoryStream line=new MemoryStream();
			int value;

			// Bytes are collected up to LF with CR dropped, and are decoded only at the end so
			// that multi-byte file names in the configured charset stay whole.
			while((value=stream.ReadByte())!='\n')
			{
				if(value==-1)throw new IOException("接続が閉じられました。");

				if(value!='\r')line.WriteByte((byte)value);
			}

			return encoding.GetString(line.ToArray());
		}

		/// <summary>制御コネクションを暗号化する</summary>
		/// <exception cref="AuthenticationException">サーバー証明書を拒否した</exception>
		public void StartTls()
		{
			SslStream ssl=new SslStream(stream,false,ValidateCertificate);

			ssl.AuthenticateAsClient(((IPEndPoint)control.Client.RemoteEndPoint).Address.ToString(),null,
				SslProtocols.Tls|SslProtocols.Tls11|SslProtocols.Tls12,false);

			certificate=ssl.RemoteCertificate;
			// All later control traffic goes through the TLS stream, and certificate is kept so
			// that data-connection certificates can be compared with it.
			stream=ssl;
		}

		/// <summary>データコネクションも暗号化する</summary>
		public void ProtectData()
		{
			dataEncrypted=true;
		}

		private bool ValidateCertificate(object sender,X509Certificate serverCertificate,X509Chain chain,SslPolicyErrors errors)
		{
			// データコネクションでは、制御コネクションで受け入れた証明書なら改めて尋ねない
			if(errors==SslPolicyErrors.None||client.NoCertificateValidation)return true;
			if(certificate!=null&&certificate.Equals(serverCertificate))return true;

			// Anything else is decided by the client's event handlers.
			return client.OnCertificateValidation(serverCertificate);
		}

		public void Close()
		{
			CloseData();
			stream.Close();
			control.Close();
		}
		#endregion

		#region データコネクション
		/// <summary>PASVまたはPORTでデータコネクションを用意する</summary>
		/// <returns>用意したデータコネクション。失敗したらnull。</returns>
		public DataChannel OpenData(ConnectionModes mode,out FtpError error)
		{
			DataChannel channel;
			FtpResponse response;

			error=null;

			if(mode==ConnectionModes.Default)mode=client.ConnectionMode;

			if(mode==ConnectionModes.Active)
			{
				PassiveListener listener=null;
				IPAddress address=client.ActiveModeLocalAddress;

				if(address==null)address=((IPEndPoint)control.Client.LocalEndPoint).Address;

				// 使用中のポートは飛ばす
				for(int i=0;i<100&&listener==null;i++)
				{
					listener=new PassiveListener(new IPEndPoint(address,client.LocalPortEntry.Next()));

					if(!listener.OpenConnection())listener=null;
				}

				if(listener==null)
				{
					error=new FtpError(null,"PORT","データコネクションの待ち受けを開始できませんでした。");
					return null;
				}

				string request="PORT "+listener.GetPortArgument();

				response=Send(request);

				if(response.Code!=ReplyCode.CommandOk)
				{
					listener.Close();
					error=new FtpError(response,request,"データコネクションを確立できませんでした。");
					return null;
				}

				channel=listener;
			}
			else
			{
				response=Send("PASV");

				// The six numbers in the PASV reply are the four address bytes, then the port's
				// high and low byte; for a reply ending in 19,137 the port is 19*256+137 = 5001.
				Match match=Regex.Match(response.Text??string.Empty,@"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");

				if(response.Code!=ReplyCode.EnteringPassiveMode||!match.Success)
				{
					error=new FtpError(response,"PASV","データコネクションを確立できませんでした。");
					return null;
				}

				IPAddress address=IPAddress.Parse(match.Groups[1].Value+"."+match.Groups[2].Value+"."+match.Groups[3].Value+"."+match.Groups[4].Value);

				// 応答のアドレスを使わず、制御コネクションの相手に接続する
				if(client.PassiveModeIpHold)address=((IPEndPoint)control.Client.RemoteEndPoint).Address;

				channel=new ActiveConnector(new IPEndPoint(address,int.Parse(match.Groups[5].Value)*256+int.Parse(match.Groups[6].Value)));

				if(!channel.OpenConnection())
				{
					channel.Close();
					error=new FtpError(response,"PASV","データコネクションを確立できませんでした。");
					return null;
				}
			}

			dataChannel=channel;

			return channel;
		}

		/// <summary>転送を始める応答のあとで、データコネクションのストリームを得る</summary>
		public Stream AcceptData(DataChannel channel)
		{
			Stream data=channel.GetStream(client.TimeOutInterval*1000);

			if(dataEncrypted)
			{
				// With PROT P in effect, the data stream gets its own TLS handshake, checked by
				// the same callback as the control connection.
				SslStream ssl=new SslStream(data,false,ValidateCertificate);

				ssl.AuthenticateAsClient(((IPEndPoint)control.Client.RemoteEndPoint).Address.ToString(),null,
					SslProtocols.Tls|SslProtocols.Tls11|SslProtocols.Tls12,false);
				data=ssl;
			}

			dataStream=data;

			return data;
		}

		/// <summary>データコネクションでfromからtoへ写し、バイト数を数える</summary>
		/// <param name="sending">送信ならtrue、受信ならfalse</param>
		public void Copy(Stream from,Stream to,bool sending)
		{
			byte[] buffer=new byte[sending?client.SendBufferSize:client.ReceiveBufferSize];
			int length;

			// Copying stops when Read returns 0, so a receive ends when the server closes the data
			// connection and a send ends at the end of the source stream.
			while((length=from.Read(buffer,0,buffer.Length))>0)
			{
				to.Write(buffer,0,length);

				// The counters use Interlocked so SendDataLength and ReceiveDataLength can be read
				// from another thread during a transfer.
				if(sending)Interlocked.Add(ref sendDataLength,length);
				else Interlocked.Add(ref receiveDataLength,length);
			}

			// 暗号化した送信は、TLSの終わりを知らせてから閉じる
			if(sending&&to is SslStream)((SslStream)to).ShutdownAsync().Wait();
		}

		/// <summary>データコネクションを閉じる。ほかのスレッドから呼ぶと転送は失敗する。</summary>
		public void CloseData()
		{
			// The fields are cleared before anything is closed, so a second call, such as the one
			// in TransferData's finally after its catch, finds nothing left to close.
			Stream data=dataStream;
			DataChannel channel=dataChannel;

			dataStream=null;
			dataChannel=null;

			try
			{
				// An IOException while closing the stream is ignored so the channel below is still
				// closed.
				if(data!=null)data.Close();
			}
			catch(IOException)
			{
			}

			if(channel!=null)channel.Close();
		}
		#endregion
	}
}
