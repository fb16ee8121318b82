using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using App.Config;
using App.Encoding;
using App.Listing;
using App.Session;
using MELVALOR.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The transfer engine against the project's vsftpd: each job handed to a SyncSession as the menus and the
	/// batch run hand it (a builder to AddTask), and the comparison rules that decide what an upload mirror sends.
	/// </summary>
	public class EngineTests : IDisposable
	{
		private readonly string name = "engine-" + Guid.NewGuid().ToString("N");
		private readonly string local;
		private readonly string server;
		private readonly FtpSiteSettings site = new FtpSiteSettings();
		private readonly SyncSession session = new SyncSession();
		private readonly List<FtpClient> clients = new List<FtpClient>();

		public EngineTests()
		{
			local = Path.Combine(Path.GetTempPath(), name);
			server = Path.Combine(TestServer.Root, name);
			Directory.CreateDirectory(local);
			MessageDialogs.QuietMode = true;
			site.ServerAddress = TestServer.Host;
			site.ServerPort = TestServer.Port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.RemoteFolder = "/" + name + "/";
			site.LocalFolder = local;
			site.CommandTimeDifference = 0;
			session.ClientConnected += (sender, e) => clients.Add(e.Client);
			session.Settings = site;
		}

		public void Dispose()
		{
			MessageDialogs.QuietMode = false;
			Directory.Delete(local, true);
		}

		private string Local(string path, string text = null, DateTime? time = null)
		{
			string file = Path.Combine(local, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			if (text != null) File.WriteAllText(file, text);
			if (time != null) File.SetLastWriteTime(file, time.Value);
			return file;
		}

		/// <summary>Puts a file on the server through the session's own connection (so the server user owns it).</summary>
		private void Remote(string path, string text, DateTime? time = null)
		{
			Remote(path, Encoding.UTF8.GetBytes(text), time);
		}

		private void Remote(string path, byte[] data, DateTime? time = null)
		{
			string full = "/" + name + "/" + path;
			for (int index = full.IndexOf('/', 1); index > 0; index = full.IndexOf('/', index + 1))
			{
				MELVALOR.IO.DirectoryInfo folder = new MELVALOR.IO.DirectoryInfo(session.Client, full.Substring(0, index));
				if (!folder.Exists) folder.Create();
			}
			MELVALOR.IO.FileInfo file = new MELVALOR.IO.FileInfo(session.Client, full);
			file.ReadFrom(new MemoryStream(data));
			if (time != null) file.CreationTime = time.Value;
			session.Client.ListCacheRefresh();
		}

		private string OnServer(string path)
		{
			string file = Path.Combine(server, path);
			return File.Exists(file) ? File.ReadAllText(file) : Directory.Exists(file) ? "<dir>" : null;
		}

		private void Upload()
		{
			session.AddTask(new LocalToRemoteBuilder(new System.IO.DirectoryInfo(local), site));
			Assert.Equal(0, session.Statistics.Failed);
		}

		/// <summary>A time this many minutes from now, on a whole minute (recent times are listed to the minute).</summary>
		private static DateTime Minute(int minutes)
		{
			DateTime now = DateTime.Now.AddMinutes(minutes);
			return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
		}

		[Fact]
		public void UploadMirrorSendsNewAndNewerFilesAndDeletesWhatIsOnlyOnTheServer()
		{
			DateTime recent = Minute(-60);
			Remote("newer.txt", "old", recent);
			Remote("older.txt", "server", recent);
			Remote("extra.txt", "extra");
			Remote("gone/inner/y.txt", "y");
			Local("new.txt", "new");
			Local("newer.txt", "newer", recent.AddMinutes(5));
			Local("older.txt", "local", recent.AddMinutes(-5));
			Local("sub/deep.txt", "deep", recent.AddMinutes(-30));
			site.SyncFileTimeStampUp = true;
			site.FileRules.Permissions.Rules = new[] { new PermissionSetting("/new.txt", "600") };

			Upload();

			Assert.Equal("new", OnServer("new.txt"));
			Assert.Equal("newer", OnServer("newer.txt"));
			Assert.Equal("server", OnServer("older.txt"));
			Assert.Equal("deep", OnServer("sub/deep.txt"));
			Assert.Null(OnServer("extra.txt"));
			Assert.Null(OnServer("gone"));
			Assert.Equal(recent.AddMinutes(-30), File.GetLastWriteTime(Path.Combine(server, "sub/deep.txt")));
			Assert.Equal("600", Mode("new.txt"));
		}

		/// <summary>The permission code of a server file, as the server lists it now.</summary>
		private string Mode(string path)
		{
			session.Client.ListCacheRefresh();
			return new MELVALOR.IO.FileInfo(session.Client, "/" + name + "/" + path).Permission.PermissionCode;
		}

		[Fact]
		public void UploadConvertsTheCharsetAndTakesTheTransferTypeOfTheRules()
		{
			string text = "日本語のテキスト\n";
			File.WriteAllText(Local("doc.txt"), text, new UTF8Encoding(false));
			// A file of one byte, and a short one that ends in a two-byte EUC-JP character, are detected too.
			Local("one.txt", "x");
			File.WriteAllBytes(Local("euc.txt"), Encoding.GetEncoding("euc-jp").GetBytes("字"));
			Local("data.bin", "binary");
			site.FileRules.UploadCharsets.Rules = new[] { new TextEncodingSetting("*.txt", TextEncodingSetting.EncodingKind.ShiftJis) };
			site.FileRules.TransferTypes.Rules = new[] { new FtpSettings("*.txt", TransferTypes.Ascii) };

			Upload();

			Assert.Equal(Encoding.GetEncoding("shift_jis").GetBytes(text), File.ReadAllBytes(Path.Combine(server, "doc.txt")));
			Assert.Equal("x", OnServer("one.txt"));
			Assert.Equal(Encoding.GetEncoding("shift_jis").GetBytes("字"), File.ReadAllBytes(Path.Combine(server, "euc.txt")));
			// Each connection's commands in a row, one connection after the other.
			List<string> commands = new List<string>();
			foreach (FtpClient client in clients)
			{
				while (!client.MessageLog.Eof())
				{
					MessageArgs message = client.MessageLog.Dequeue();
					if (message.Type == MessageTypes.Command) commands.Add(message.Message);
				}
			}
			Assert.Equal("TYPE A", TypeBefore(commands, "/doc.txt"));
			Assert.Equal("TYPE I", TypeBefore(commands, "/data.bin"));
		}

		/// <summary>The last TYPE command sent before the STOR of the file, on the same connection.</summary>
		private static string TypeBefore(List<string> commands, string file)
		{
			int index = commands.FindIndex(c => c.StartsWith("STOR") && c.EndsWith(file));
			return commands.Take(index).Last(c => c.StartsWith("TYPE"));
		}

		[Fact]
		public void DownloadMirrorFetchesNewAndNewerFilesAndDeletesWhatIsOnlyLocal()
		{
			DateTime recent = Minute(-60);
			Remote("x.txt", Encoding.GetEncoding("shift_jis").GetBytes("日本語"), recent);
			Remote("kept.txt", "server", recent);
			Remote("sub/y.txt", "y");
			Local("x.txt", "old", recent.AddMinutes(-30));
			Local("kept.txt", "local", recent.AddMinutes(5));
			Local("z.txt", "only here");
			Local("old/w.txt", "only here");
			site.FileRules.DownloadCharsets.Rules = new[] { new TextEncodingSetting("/x.txt", TextEncodingSetting.EncodingKind.Utf8) };

			session.AddTask(new RemoteToLocalBuilder(new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name), site));

			Assert.Equal(0, session.Statistics.Failed);
			Assert.Equal(Encoding.UTF8.GetBytes("日本語"), File.ReadAllBytes(Path.Combine(local, "x.txt")));
			Assert.Equal(Encoding.GetEncoding("shift_jis").GetBytes("日本語"), File.ReadAllBytes(Path.Combine(server, "x.txt")));
			Assert.Equal(recent, File.GetLastWriteTime(Path.Combine(local, "x.txt")));
			Assert.Equal("local", File.ReadAllText(Path.Combine(local, "kept.txt")));
			Assert.Equal("y", File.ReadAllText(Path.Combine(local, "sub/y.txt")));
			Assert.False(File.Exists(Path.Combine(local, "z.txt")));
			Assert.False(Directory.Exists(Path.Combine(local, "old")));
		}

		[Fact]
		public void DeleteRemovesTheSelectedLocalAndRemoteItemsWithTheirContents()
		{
			Local("a/b/c.txt", "c");
			Local("d.txt", "d");
			Local("e.txt", "e");
			Remote("f/g/h.txt", "h");
			Remote("f/i.txt", "i");
			Remote("j.txt", "j");
			Remote("k.txt", "k");
			MELVALOR.IO.DirectoryInfo folder = new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name);
			MELVALOR.IO.FileSystemInfo[] remote = folder.GetDirectories().Cast<MELVALOR.IO.FileSystemInfo>()
				.Concat(folder.GetFiles().Where(f => f.Name == "j.txt")).ToArray();

			session.AddTask(new LocalEntryBuilder(new FileSystemInfo[] { new DirectoryInfo(Local("a")), new FileInfo(Local("d.txt")) }, site));
			session.AddTask(new RemoteEntryBuilder(remote, site));

			Assert.Equal(0, session.Statistics.Failed);
			Assert.Equal(new[] { "e.txt" }, Directory.GetFileSystemEntries(local).Select(Path.GetFileName));
			Assert.Equal(new[] { "k.txt" }, Directory.GetFileSystemEntries(server).Select(Path.GetFileName));
		}

		[Fact]
		public void AttributesAreSetOnTheServer()
		{
			Remote("p.txt", "p");
			MELVALOR.IO.FileInfo file = new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name).GetFiles()[0];

			file.Permission = new MELVALOR.IO.Permission("640");

			Assert.Equal("640", Mode("p.txt"));
		}

		/// <summary>
		/// Whether an upload mirror replaces a server file: the local copy must be newer outside the time lag (to the
		/// second, or to the minute when seconds are ignored), and a binary file of the same size counts as the same.
		/// </summary>
		[Theory]
		[InlineData(120, 0, false, false, true, true)]
		[InlineData(-120, 0, false, false, true, false)]
		[InlineData(120, 5, false, false, true, false)]
		[InlineData(30, 0, false, false, true, true)]
		[InlineData(30, 0, true, false, true, false)]
		[InlineData(120, 0, false, true, true, false)]
		[InlineData(120, 0, false, true, false, true)]
		public void UploadReplacesOnlyWhatTheComparisonAllows(int seconds, int lag, bool ignoreSeconds, bool sameSize, bool sizeCheck, bool replaced)
		{
			DateTime recent = Minute(-60);
			Remote("f.bin", "server", recent);
			Local("f.bin", sameSize ? "local!" : "local", recent.AddSeconds(seconds));
			site.ServerTimeLag = lag;
			site.TimeStampCheckSecondCancel = ignoreSeconds;
			site.FileUpDownSizeCheck = sizeCheck;

			Upload();

			Assert.Equal(replaced ? File.ReadAllText(Path.Combine(local, "f.bin")) : "server", OnServer("f.bin"));
		}

		/// <summary>
		/// What is only on the server goes unless MirrorDeleteProtected is set or the filter excludes it; an excluded
		/// local file is not sent.
		/// </summary>
		[Theory]
		[InlineData(false, false)]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void UploadMirrorKeepsProtectedAndExcludedItems(bool protect, bool exclude)
		{
			Remote("extra.txt", "extra");
			Remote("extras/x.txt", "x");
			Local("skip.txt", "skip");
			site.MirrorDeleteProtected = protect;
			if (exclude) site.FileRules.FileFilter.Rules = new[] { new BooleanRule("/extra.txt", true), new BooleanRule("/extras", true), new BooleanRule("/skip.txt", true) };

			Upload();

			Assert.Equal(protect || exclude ? "extra" : null, OnServer("extra.txt"));
			Assert.Equal(protect || exclude ? "x" : null, OnServer("extras/x.txt"));
			Assert.Equal(exclude ? null : "skip", OnServer("skip.txt"));
		}
	}
}
