/*
 * Tests that each settings store survives a save and reload: config.ini through an IniFile with
 * the default handler, window.ini through an IniFile with the list-view handler watched by a
 * ControlWatcher, and the account file through FtpSiteSettings.SaveAs, Save and Load. Each test
 * works in its own temporary folder, which the constructor creates and Dispose deletes with
 * everything in it. Other tests cover the account's path rules: glob matching, mapping between
 * local and server paths, and per-path rule lookup that the Disable flags switch off. The last
 * test logs on to the shared test server and reuses a certificate appended to the account file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using App.Binding;
using App.Config;
using App.Encoding;
using MELVALOR.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// config.ini, window.ini and the account file through the classes as the program calls them, and the
	/// rules that the account file holds.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID in the N format (32 hex digits, no dashes) makes the folder name unique for
		/// each test instance, because xUnit builds a new instance for every test.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));

		public SettingsTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			// The true argument also removes the ini and account files the test wrote, not only an
			// empty folder.
			Directory.Delete(folder, true);
		}

		private static SettingsBinder ConfigStore(string file)
		{
			// As AppContext builds config.ini's store.
			SettingsBinder store = new IniFile(file);
			// The handler provider is registered before the store is handed to AppSettings; the
			// window.ini store registers ListViewHandlerProvider in its place.
			store.RegisterHandler<DefaultHandlerProvider>();
			return store;
		}

		[Fact]
		public void OptionsAndToolsOutliveARestart()
		{
			string file = Path.Combine(folder, "config.ini");
			AppSettings sites = new AppSettings(ConfigStore(file));
			sites.FolderTreeShowPlusMinus = false;
			sites.ListRefreshInterval = 750;
			sites.TimeColor = Color.FromArgb(1, 2, 3);
			sites.SizeBackColor = Color.Yellow;
			sites.ExtToolEntries = new ToolEntry[] { new ToolEntry("Editor", "/usr/bin/vi", "\"%1\""), new ToolEntry("View", "/usr/bin/less", "%1") };
			sites.Save();
			// Saving a shorter tool list after a longer one checks that the second save replaces
			// the stored list instead of leaving the first entry behind, so the reload must see
			// only the View entry.
			sites.ExtToolEntries = new ToolEntry[] { sites.ExtToolEntries[1] };
			sites.Save();

			AppSettings again = new AppSettings(ConfigStore(file));
			Assert.False(again.FolderTreeShowPlusMinus);
			Assert.Equal(750, again.ListRefreshInterval);
			// Comparing by ToArgb checks only the ARGB value, whatever flags the reloaded colour
			// carries; Yellow, by contrast, must come back equal to the known colour itself.
			Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), again.TimeColor.ToArgb());
			Assert.Equal(Color.Yellow, again.SizeBackColor);
			// A colour that was never set must reload as AppSettings.DefaultNormalBackColor.
			Assert.Equal(AppSettings.DefaultNormalBackColor, again.NormalBackColor);
			// ExtToolData holds each tool as its three fields joined by tabs.
			Assert.Equal(new[] { "View\t/usr/bin/less\t%1" }, again.ExtToolData);
		}

		/// <summary>
		/// Reads every public field or property marked with SettingAttribute, in the order
		/// GetMembers returns, which is the same for both objects being compared; a newly
		/// attributed member is therefore checked without changing the test.
		/// </summary>
		private static object[] SettingValues(FtpSiteSettings settings)
		{
			return typeof(FtpSiteSettings).GetMembers()
				.Where(m => m.GetCustomAttributes(typeof(SettingAttribute), false).Length != 0)
				.Select(m => m is FieldInfo ? ((FieldInfo)m).GetValue(settings) : ((PropertyInfo)m).GetValue(settings, null))
				.ToArray();
		}

		[Fact]
		public void AccountFileKeepsEveryKeyTheRulesAndAnEncryptedPassword()
		{
			string file = Path.Combine(folder, "site.mmd");
			FtpSiteSettings site = new FtpSiteSettings();
			// A Japanese account name and a password with umlauts check both the file's text
			// encoding and the round trip of the encrypted password.
			site.AccountName = "アカウント";
			site.ServerAddress = "ftp.example.org";
			site.ServerPort = 2121;
			site.UserId = "user";
			site.Password = "pässwörd";
			site.ConnectionMode = ConnectionModes.Active;
			site.ListType = ListType.NList;
			site.AuthenticationProtocol = AuthenticationProtocols.ExplicitTLS;
			site.IsEncrypted = true;
			site.MultibyteFileProtected = true;
			site.FirstDotFileHide = false;
			site.CommandTimeDifference = 0;
			site.RemoteFolder = "/pub";
			site.LocalFolder = folder;
			// Enough rules to take the section past the 4096 bytes that one section read holds.
			site.FileRules.FileFilter.Rules = Enumerable.Range(0, 100).Select(i => new BooleanRule("/folder-" + i + "/*.bak", true)).ToArray();
			// The first save writes the 100 long filter rules; the later Save with two short rules
			// must drop every one of them, which the folder-99 check below proves.
			site.SaveAs(file);

			// Every rule list is set after SaveAs, so Save must write all five lists again to the
			// path that SaveAs was given.
			site.FileRules.UploadCharsets.Rules = new[] { new TextEncodingSetting("/docs/*.txt", TextEncodingSetting.EncodingKind.EucJp) };
			site.FileRules.DownloadCharsets.Rules = new[] { new TextEncodingSetting("*.csv", TextEncodingSetting.EncodingKind.ShiftJis) };
			site.FileRules.Permissions.Rules = new[] { new PermissionSetting("/cgi-bin/*.cgi", "755") };
			site.FileRules.FileFilter.Rules = new[] { new BooleanRule("*.bak", true), new BooleanRule("/keep", false) };
			site.FileRules.TransferTypes.Rules = new[] { new FtpSettings("*.html", TransferTypes.Ascii) };
			site.Save();

			// The file is read back as Shift JIS, the encoding the assertions expect it to be
			// written in.
			string text = File.ReadAllText(file, System.Text.Encoding.GetEncoding("sjis"));
			Assert.Contains("[Config]", text);
			Assert.Contains("Password=", text);
			// The password is stored under its Password= key, but never as the plain text.
			Assert.DoesNotContain("pässwörd", text);
			Assert.DoesNotContain("folder-99", text);

			FtpSiteSettings opened = new FtpSiteSettings();
			opened.Load(file);
			// Every [Setting] member must survive the round trip unchanged.
			Assert.Equal(SettingValues(site), SettingValues(opened));
			Assert.Equal("pässwörd", opened.Password);
			Assert.Equal(2, opened.SettingVersion);
			Assert.Equal(new[] { "/docs/*.txt" }, opened.FileRules.UploadCharsets.Rules.Select(r => r.Pattern));
			Assert.Equal(TextEncodingSetting.EncodingKind.EucJp, opened.FileRules.UploadCharsets.Rules[0].SelectedEncoding);
			Assert.Equal(TextEncodingSetting.EncodingKind.ShiftJis, opened.FileRules.DownloadCharsets.Rules[0].SelectedEncoding);
			Assert.Equal("755", opened.FileRules.Permissions.Rules[0].Permission.PermissionCode);
			// The filter keeps both the order of its rules and each rule's include or exclude
			// flag.
			Assert.Equal(new[] { true, false }, opened.FileRules.FileFilter.Rules.Select(r => r.Value));
			Assert.Equal("/keep", opened.FileRules.FileFilter.Rules[1].Pattern);
			Assert.Equal(TransferTypes.Ascii, opened.FileRules.TransferTypes.Rules[0].TransferType);
		}

		[Theory]
		[InlineData("*.txt", false, "/a/b.txt", true)]
		[InlineData("a.txt", false, "/d/a.txt", true)]
		[InlineData("a.txt", false, "/d/data.txt", false)]
		[InlineData("log", false, "/x/catalog", false)]
		[InlineData("$x?", false, "/a/$x1", true)]
		[InlineData("/a/b", true, "/a/b/c/d", true)]
		[InlineData("/a/b", true, "/a/bc", false)]
		[InlineData("/a/*", false, "/a/b/c", false)]
		public void GlobMatchesWholeNamesAndSegments(string pattern, bool subtree, string path, bool matches)
		{
			Assert.Equal(matches, new GlobMatcher(pattern, subtree).IsMatch(path));
		}

		private static MELVALOR.IO.FileInfo Remote(string path)
		{
			// Builds a server file entry for a path on a loopback FtpClient, so the rule and path
			// tests can hand server paths to the account.
			return new MELVALOR.IO.FileInfo(new FtpClient(IPAddress.Loopback, 21), path);
		}

		[Fact]
		public void PathsMapOnlyFromTheFolderPrefix()
		{
			FtpSiteSettings site = new FtpSiteSettings();
			// With no local folder set, LocalFolderFullPath falls back to the folder of the
			// assembly that holds FtpSiteSettings.
			Assert.Equal(Path.GetDirectoryName(typeof(FtpSiteSettings).Assembly.Location), site.LocalFolderFullPath);
			site.RemoteFolder = "/a";
			site.LocalFolder = Path.Combine(folder, "data");
			// Only a leading RemoteFolder is stripped: /a/b/a/c loses its first /a and keeps the
			// inner one, giving /b/a/c, and a path outside /a comes back unchanged.
			Assert.Equal("/b/a/c", site.ToLocalPath(Remote("/a/b/a/c")));
			Assert.Equal("/x/a.txt", site.ToLocalPath(Remote("/x/a.txt")));
			// A local file under LocalFolder maps to a slash path relative to it; data2 starts
			// with the text data but is not inside it, so its full path comes back unchanged.
			Assert.Equal("/f.txt", site.ToLocalPath(new FileInfo(Path.Combine(folder, "data", "f.txt"))));
			string sibling = Path.Combine(folder, "data2", "f.txt");
			Assert.Equal(sibling, site.ToLocalPath(new FileInfo(sibling)));
		}

		[Fact]
		public void RulesAreChosenByPathUnlessTurnedOff()
		{
			FtpSiteSettings site = new FtpSiteSettings();
			// The trailing slash on RemoteFolder must not disturb the relative paths the rules are
			// stored under.
			site.RemoteFolder = "/site/";
			site.LocalFolder = folder;
			SyncActionSet rules = site.FileRules;
			// AddConversions stores a rule for exactly that file, so the sibling b.txt finds no
			// encoding, while the local file at the same relative path does.
			rules.UploadCharsets.AddConversions(new MELVALOR.IO.FileSystemInfo[] { Remote("/site/docs/a.txt") }, TextEncodingSetting.EncodingKind.Jis);
			rules.Permissions.Rules = new[] { new PermissionSetting("*.cgi", "755") };
			rules.TransferTypes.AddTransferTypes(new System.IO.FileSystemInfo[] { new DirectoryInfo(Path.Combine(folder, "docs")) }, TransferTypes.Ascii);
			rules.FileFilter.AddFile(Remote("/site/cache"));

			Assert.Equal(System.Text.Encoding.GetEncoding("iso-2022-jp").CodePage, rules.UploadCharsets.FindEncoding(Remote("/site/docs/a.txt")).CodePage);
			Assert.Null(rules.UploadCharsets.FindEncoding(Remote("/site/docs/b.txt")));
			Assert.Null(rules.DownloadCharsets.FindEncoding(Remote("/site/docs/a.txt")));
			Assert.Equal(TextEncodingSetting.EncodingKind.Jis, rules.UploadCharsets.FindEncoding(new FileInfo(Path.Combine(folder, "docs", "a.txt"))));
			Assert.Equal("755", rules.Permissions.FindPermission(Remote("/site/cgi-bin/x.cgi")).PermissionCode);
			// A folder rule added from the local docs folder covers the server's docs subtree but
			// not docs2, which falls back to Binary.
			Assert.Equal(TransferTypes.Ascii, rules.TransferTypes.GetTransferType(Remote("/site/docs/sub/y.txt")));
			Assert.Equal(TransferTypes.Binary, rules.TransferTypes.GetTransferType(Remote("/site/docs2/y.txt")));
			// AddFile on the cache folder excludes everything under it, yet cache2, which only
			// shares its prefix, is still accepted.
			Assert.False(rules.FileFilter.Accepts(Remote("/site/cache/old.txt")));
			Assert.True(rules.FileFilter.Accepts(Remote("/site/cache2")));

			// The Disable flags are set after the rules exist, and the same rule objects then stop
			// answering: no encoding, no permission, Binary transfers and every path accepted.
			site.ChangeUpCharsetDisable = true;
			site.ChangePermissionDisable = true;
			site.AutoTransferTypeDisable = true;
			site.AsyncPathDisable = true;
			Assert.Null(rules.UploadCharsets.FindEncoding(Remote("/site/docs/a.txt")));
			Assert.Null(rules.Permissions.FindPermission(Remote("/site/cgi-bin/x.cgi")));
			Assert.Equal(TransferTypes.Binary, rules.TransferTypes.GetTransferType(Remote("/site/docs/y.txt")));
			Assert.True(rules.FileFilter.Accepts(Remote("/site/cache/old.txt")));
		}

		[Fact]
		public void WindowLayoutOutlivesARestart()
		{
			string file = Path.Combine(folder, "window.ini");
			// Two runs share one window.ini: the first changes the layout and closes the form, the
			// second builds fresh controls with the same names and expects the watcher to restore
			// the saved size and column width.
			for (int run = 0; run < 2; run++)
			{
				// As AppContext builds window.ini's store.
				SettingsBinder store = new IniFile(file);
				store.RegisterHandler<ListViewHandlerProvider>();
				using (Form form = new Form())
				{
					// The form and list names, together with the Main section, identify the stored
					// values, so they must be the same in both runs.
					form.Name = "MainForm";
					ListView list = new ListView();
					list.Name = "remoteListView";
					list.Columns.Add("name", 100);
					list.Columns.Add("size", 50);
					form.Controls.Add(list);
					ControlWatcher watcher = new ControlWatcher(store, "Main");
					watcher.Add(form);
					watcher.Add(list);
					if (run == 0)
					{
						form.Bounds = new Rectangle(40, 30, 500, 400);
						list.Columns[1].Width = 77;
						// Showing and closing the form gives the watcher the events that write the
						// layout.
						form.Show();
						form.Close();
					}
					else
					{
						Assert.Equal(new Size(500, 400), form.Size);
						Assert.Equal(77, list.Columns[1].Width);
					}
				}
			}
		}

		[Fact]
		public void ClientFromTheAccountLogsOnAndTrustsTheRememberedCertificate()
		{
			FtpSiteSettings site = new FtpSiteSettings();
			// A host under the reserved .invalid name cannot resolve, and CreateClient must answer
			// with null.
			site.ServerAddress = "no-such-host.invalid";
			Assert.Null(site.CreateClient());

			site.ServerAddress = TestServer.Host;
			site.ServerPort = TestServer.Port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.IsEncrypted = true;
			site.AuthenticationProtocol = AuthenticationProtocols.ExplicitTLS;
			FtpClient client = site.ToFtpClient();
			System.Security.Cryptography.X509Certificates.X509Certificate certificate = null;
			// The handler only keeps a copy of the certificate the server presents during the TLS
			// handshake, for writing into the account file below.
			client.CertificateValidation += (sender, e) => certificate = new System.Security.Cryptography.X509Certificates.X509Certificate(e.Certificate);
			Assert.True(client.Connect());
			Assert.True(client.IsEncrypted);
			client.Close();

			// A certificate remembered in the account file is accepted without asking.
			string file = Path.Combine(folder, "tls.mmd");
			site.SaveAs(file);
			// The certificate is added as a ServerCertificate line of Base64 raw data after the
			// keys SaveAs wrote.
			File.AppendAllText(file, "ServerCertificate=" + Convert.ToBase64String(certificate.GetRawCertData()) + "\r\n");
			FtpSiteSettings opened = new FtpSiteSettings();
			opened.Load(file);
			Assert.True(opened.CertificateValidator.HasCertificate);
			client = opened.ToFtpClient();
			// ValidateCertificate accepts the remembered certificate, so Connect succeeds without
			// a prompt; saving a copy must keep the ServerCertificate key.
			client.CertificateValidation += opened.ValidateCertificate;
			Assert.True(client.Connect());
			client.Close();
			opened.SaveAs(Path.Combine(folder, "copy.mmd"));
			Assert.Contains("ServerCertificate=", File.ReadAllText(Path.Combine(folder, "copy.mmd")));
		}
	}
}
