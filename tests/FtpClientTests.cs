/*
 * Runs the FTP library end to end against a local test server. Each test builds an FtpClient,
 * either through NewClient or by hand, and connects it. It then works through MELVALOR.IO
 * DirectoryInfo and FileInfo entries bound to that client. Results are checked through the client
 * itself and, where useful, on the server's disk under TestServer.Root. The connected client is
 * the state every entry shares, and each test closes it at the end.
 */
using System;
using System.IO;
using DirectoryInfo = MELVALOR.IO.DirectoryInfo;
using FileInfo = MELVALOR.IO.FileInfo;
using System.Linq;
using System.Net;
using System.Text;
using MELVALOR.IO;
using MELVALOR.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The library against the project's vsftpd, through FtpClient and MELVALOR.IO as the app calls them.
	/// </summary>
	public class FtpClientTests
	{
		/// <summary>
		/// Implicit TLS needs its own port from the first byte of the connection, so only that
		/// protocol switches to TestServer.ImplicitTlsPort. A null password falls back to the
		/// server's real one, so only a caller that passes a password gets a failing login.
		/// </summary>
		private static FtpClient NewClient(AuthenticationProtocols protocol = AuthenticationProtocols.NoAuthentication, string password = null)
		{
			FtpClient client = new FtpClient(IPAddress.Loopback,
				protocol == AuthenticationProtocols.Implicit ? TestServer.ImplicitTlsPort : TestServer.Port);
			client.UserId = TestServer.User;
			client.Password = password ?? TestServer.Password;
			client.AuthenticationProtocol = protocol;
			client.FileNameCharset = "utf-8";
			return client;
		}

		[Theory]
		[InlineData(ConnectionModes.Passive, AuthenticationProtocols.NoAuthentication, false)]
		[InlineData(ConnectionModes.Active, AuthenticationProtocols.NoAuthentication, true)]
		[InlineData(ConnectionModes.Passive, AuthenticationProtocols.ExplicitTLS, true)]
		[InlineData(ConnectionModes.Active, AuthenticationProtocols.ExplicitSSL, false)]
		[InlineData(ConnectionModes.Passive, AuthenticationProtocols.Implicit, false)]
		[InlineData(ConnectionModes.Active, AuthenticationProtocols.Implicit, false)]
		public void FolderIsMadeFilledListedAndEmptied(ConnectionModes mode, AuthenticationProtocols protocol, bool noFullPathAccess)
		{
			// For example, Passive, NoAuthentication and false give
			// /lib-Passive-NoAuthentication-False, so each case works in its own remote folder.
			string folder = "/lib-" + mode + "-" + protocol + "-" + noFullPathAccess;
			byte[] text = Encoding.ASCII.GetBytes("line 1\r\nline 2\r\n");
			// (byte)(i * 7) wraps modulo 256, so the content is not a plain counter; for example,
			// i = 40 gives 280 - 256 = 24.
			byte[] binary = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
			string local = System.IO.Path.GetTempFileName();
			File.WriteAllBytes(local, binary);

			FtpClient client = NewClient(protocol);
			int certificates = 0;
			// An encrypted connection must raise exactly one validation callback, and a plain one
			// none.
			client.CertificateValidation += (sender, e) => certificates++;
			client.ConnectionMode = mode;
			client.NoFullPathAccess = noFullPathAccess;
			Assert.True(client.Connect());
			Assert.Equal(protocol != AuthenticationProtocols.NoAuthentication, client.IsEncrypted);
			Assert.Equal(client.IsEncrypted ? 1 : 0, certificates);

			DirectoryInfo root = new DirectoryInfo(client, folder);
			// Clears a folder left by an earlier failed run, recursively, so Create starts from
			// nothing.
			if (root.Exists) root.Delete(true);
			root.Create();
			DirectoryInfo sub = root.CreateSubdirectory(folder + "/sub");
			Assert.Single(root.GetDirectories("sub"));

			FileInfo textFile = new FileInfo(client, folder + "/a.txt");
			textFile.TransferType = TransferTypes.Ascii;
			textFile.ReadFrom(new MemoryStream(text));
			FileInfo binaryFile = new FileInfo(client, folder + "/b.bin");
			binaryFile.ReadFrom(local);
			// The counter is the client's running total, so the assertion is only a lower bound
			// covering both payloads.
			long sent = client.SendDataLength;
			Assert.True(sent >= text.Length + binary.Length);

			// A new client entry costs no round trip until it is used; the folder is listed once.
			DirectoryInfo listed = new DirectoryInfo(client, folder);
			FileInfo[] files = listed.GetFiles();
			Assert.Equal(new[] { "a.txt", "b.bin" }, files.Select(f => f.Name).OrderBy(n => n));
			Assert.Equal(binary.Length, files.Single(f => f.Name == "b.bin").Length);
			// files[0] is whichever entry the listing gave first, so both uploads are expected to
			// carry 644 (rw-r--r--).
			Assert.Equal("644", files[0].Permission.PermissionCode);
			// Listed times are compared in UTC, with two minutes of slack either way.
			Assert.InRange(files[0].CreationTime, DateTime.UtcNow.AddMinutes(-2), DateTime.UtcNow.AddMinutes(2));
			Assert.Equal(folder + "/sub", listed.GetDirectories().Single().FullName);

			MemoryStream downloaded = new MemoryStream();
			new FileInfo(client, folder + "/a.txt").WriteTo(downloaded);
			Assert.Equal(text, downloaded.ToArray());
			new FileInfo(client, folder + "/b.bin").CopyTo(local, true);
			Assert.Equal(binary, File.ReadAllBytes(local));
			Assert.True(client.ReceiveDataLength >= text.Length + binary.Length);

			DateTime time = new DateTime(2020, 5, 6, 7, 8, 0);
			binaryFile.CreationTime = time;
			// Owner Read|Write, group Read and others None give the octal code 640.
			binaryFile.Permission = new Permission(PermissionFlag.Read | PermissionFlag.Write, PermissionFlag.Read, PermissionFlag.None);
			// With DateTimeDetails on, the refreshed listing must give back exactly the time that
			// was set.
			client.DateTimeDetails = true;
			listed.Refresh();
			Assert.Equal(time, new FileInfo(client, folder + "/b.bin").CreationTime);
			Assert.Equal("640", new FileInfo(client, folder + "/b.bin").Permission.PermissionCode);

			// Files go first and folders after, deepest first, because Delete(false) asks for no
			// recursion and so expects an empty folder.
			textFile.Delete();
			binaryFile.Delete();
			Assert.False(new FileInfo(client, folder + "/a.txt").Exists);
			sub.Delete(false);
			root.Delete(false);
			Assert.False(new DirectoryInfo(client, folder).Exists);
			client.Close();
			Assert.False(client.Connected);
			File.Delete(local);
		}

		[Theory]
		[InlineData(AuthenticationProtocols.ExplicitTLS, ConnectionModes.Active)]
		[InlineData(AuthenticationProtocols.Implicit, ConnectionModes.Passive)]
		public void EncryptedDataListsAndDownloads(AuthenticationProtocols protocol, ConnectionModes mode)
		{
			// The file is written straight into the server's folder on disk, so the listing and
			// download see data the client never uploaded. The protocol in the name keeps the two
			// cases apart.
			string folder = "lib-prot-" + protocol;
			// (byte)i wraps every 256; for example, i = 300 gives 44.
			byte[] bytes = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
			Directory.CreateDirectory(System.IO.Path.Combine(TestServer.Root, folder));
			File.WriteAllBytes(System.IO.Path.Combine(TestServer.Root, folder, "c.bin"), bytes);

			FtpClient client = NewClient(protocol);
			client.ConnectionMode = mode;
			Assert.True(client.Connect());
			FileInfo file = new DirectoryInfo(client, "/" + folder).GetFiles().Single();
			MemoryStream downloaded = new MemoryStream();
			file.WriteTo(downloaded);
			Assert.Equal(bytes, downloaded.ToArray());
			client.Close();
		}

		[Fact]
		public void AnUploadWhoseReplyComesAfterTheTimeOutSucceedsAndTheNextCommandReadsItsOwnReply()
		{
			byte[] bytes = Enumerable.Range(0, 600000).Select(i => (byte)(i * 3)).ToArray();
			FtpClient client = new FtpClient(IPAddress.Loopback, TestServer.SlowPort);
			client.UserId = TestServer.User;
			client.Password = TestServer.Password;
			// One second is shorter than the delay the slow server puts before its upload reply.
			client.TimeOutInterval = 1;
			Assert.True(client.Connect());

			// The upload must still succeed, and the file on disk must match byte for byte.
			new FileInfo(client, "/slow.bin").ReadFrom(new MemoryStream(bytes));
			Assert.Equal(bytes, File.ReadAllBytes(System.IO.Path.Combine(TestServer.Root, "slow.bin")));
			// The listing right after the upload must read its own reply and not the upload's late
			// one, or this lookup fails.
			Assert.Equal(bytes.Length, new DirectoryInfo(client, "/").GetFiles().Single(f => f.Name == "slow.bin").Length);
			client.Close();
		}

		[Fact]
		public void WrongPasswordIsRefusedAndClosedPortFails()
		{
			// A refused login makes Connect return false, while an unreachable port makes it
			// throw.
			Assert.False(NewClient(password: "wrong").Connect());
			Assert.Throws<ServerConnectException>(() => new FtpClient(IPAddress.Loopback, 1).Connect());

			FtpClient client = NewClient(AuthenticationProtocols.ExplicitTLS);
			// Cancelling certificate validation aborts the connect, and this surfaces as the same
			// exception as a closed port.
			client.CertificateValidation += (sender, e) => e.Cancel = true;
			Assert.Throws<ServerConnectException>(() => client.Connect());
		}

		[Fact]
		public void LogHoldsCommandsAndResponses()
		{
			FtpClient client = NewClient();
			int news = 0;
			client.MessageLog.MessageNew += (sender, e) => news++;
			Assert.True(client.Connect());
			client.Close();

			// Dequeue gives the oldest message first, so the server's 220 greeting comes before
			// the USER command.
			MessageArgs first = client.MessageLog.Dequeue();
			Assert.Equal(MessageTypes.Response, first.Type);
			Assert.StartsWith("220", first.Message);
			MessageArgs user = client.MessageLog.Dequeue();
			Assert.Equal(MessageTypes.Command, user.Type);
			Assert.Equal("USER " + TestServer.User, user.Message);
			// The count starts at the two messages already taken, so the loop's total must equal
			// every MessageNew raised.
			int count = 2;
			while (!client.MessageLog.Eof()) { client.MessageLog.Dequeue(); count++; }
			Assert.Equal(count, news);
		}
	}
}
