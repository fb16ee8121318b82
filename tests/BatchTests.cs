/*
 * Each test starts the built program as a separate process under mono, with an account file that
 * points at a local temp folder and a server folder sharing one GUID name, then checks the files
 * on disk on both sides. The constructor makes the local folder and the account file, and Dispose
 * deletes them. Run keeps the child's error output in output so that a failed assertion can show
 * it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Encoding;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The batch run as a user starts it: the program with "up|down account.mmd" and options, against the project's vsftpd.
	/// </summary>
	public class BatchTests : IDisposable
	{
		/// <summary>
		/// Format N gives 32 hex digits without hyphens, and xUnit creates a new instance per test,
		/// so every test gets its own folders.
		/// </summary>
		private readonly string name = "batch-" + Guid.NewGuid().ToString("N");
		private readonly string local;
		private readonly string server;
		private readonly string account;

		public BatchTests()
		{
			local = Path.Combine(Path.GetTempPath(), name);
			// The server folder is read and written as a local path under TestServer.Root, the
			// root the FTP server serves from.
			server = Path.Combine(TestServer.Root, name);
			account = local + ".mmd";
			Directory.CreateDirectory(local);
			Account(TestServer.Port);
		}

		public void Dispose()
		{
			Directory.Delete(local, true);
			File.Delete(account);
		}

		private void Account(int port)
		{
			FtpSiteSettings site = new FtpSiteSettings();
			site.ServerAddress = TestServer.Host;
			site.ServerPort = port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.RemoteFolder = "/" + name + "/";
			site.LocalFolder = local;
			site.SaveAs(account);
		}

		/// <summary>What the last run wrote to its error output.</summary>
		private string output;

		private int Run(string args)
		{
			return Run(args, true);
		}

		private int Run(string args, bool display)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FtpMirror.exe") + "\" " + args);
			start.UseShellExecute = false;
			start.WorkingDirectory = Path.GetTempPath();
			start.RedirectStandardError = true;
			if (!display)
			{
				// With DISPLAY removed the child has no X display, so this run has to succeed
				// without opening a window.
				start.EnvironmentVariables.Remove("DISPLAY");
			}
			using (Process p = Process.Start(start))
			{
				// Error output is read to the end before waiting, so the child cannot stall on a
				// full pipe; the wait then allows at most 60 seconds.
				output = p.StandardError.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				return p.ExitCode;
			}
		}

		[Fact]
		public void UpInTheConsoleWritesTheLog()
		{
			File.WriteAllText(Path.Combine(local, "a.txt"), "a");
			Directory.CreateDirectory(Path.Combine(local, "sub"));
			File.WriteAllText(Path.Combine(local, "sub", "b.txt"), "b");
			string log = Path.Combine(Path.GetTempPath(), name + "-*.log");

			Assert.True(0 == Run("up \"" + account + "\" -c -s -l \"" + log + "\"", false), output);

			Assert.Equal("a", File.ReadAllText(Path.Combine(server, "a.txt")));
			Assert.Equal("b", File.ReadAllText(Path.Combine(server, "sub", "b.txt")));
			// The program fills the asterisk in the log name with today's date as yyyyMMdd, so the
			// test builds the same name to find the file.
			string written = log.Replace("*", DateTime.Now.ToString("yyyyMMdd"));
			Assert.Contains("成功 4、失敗 0", File.ReadAllText(written));
			File.Delete(written);
		}

		[Theory]
		[InlineData("-w")]
		[InlineData("-t")]
		public void DownInAWindowOrTheTray(string mode)
		{
			// made here (readable, not writable, for the server's user); the uploads make their folders themselves
			Directory.CreateDirectory(server);
			File.WriteAllText(Path.Combine(server, "c.txt"), "c");
			File.WriteAllText(Path.Combine(local, "extra.txt"), "extra");

			Assert.True(0 == Run("down \"" + account + "\" -s " + mode), output);

			Assert.Equal("c", File.ReadAllText(Path.Combine(local, "c.txt")));
			Assert.False(File.Exists(Path.Combine(local, "extra.txt")));
		}

		[Fact]
		public void RetriesUntilTheServerIsUp()
		{
			File.WriteAllText(Path.Combine(local, "d.txt"), "d");
			// Binding port 0 lets the system pick a free loopback port; once it is stopped nothing
			// listens there, so the first run below must fail.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Account(port);
			Assert.NotEqual(0, Run("up \"" + account + "\" -c -s"));

			// the "server" comes up on that port three seconds after the start: a relay to the real one
			Thread relay = new Thread(() => Relay(port, 3000)) { IsBackground = true };
			// The second run, with -r, is expected to keep retrying until the relay starts
			// listening.
			relay.Start();
			Assert.True(0 == Run("up \"" + account + "\" -c -s -r 5:1"), output);
			Assert.Equal("d", File.ReadAllText(Path.Combine(server, "d.txt")));
		}

		private static void Relay(int port, int delay)
		{
			Thread.Sleep(delay);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			while (true)
			{
				TcpClient inner = listener.AcceptTcpClient();
				TcpClient outer = new TcpClient(TestServer.Host, TestServer.Port);
				// Each direction is copied in the background; when one ends, the other socket's
				// sending half is shut down so the far end sees the close.
				inner.GetStream().CopyToAsync(outer.GetStream()).ContinueWith(t => outer.Client.Shutdown(SocketShutdown.Send));
				outer.GetStream().CopyToAsync(inner.GetStream()).ContinueWith(t => inner.Client.Shutdown(SocketShutdown.Send));
			}
		}
	}
}
