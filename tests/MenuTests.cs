/*
 * Drives the application's menus and toolbar buttons through PerformClick on real controls, wired
 * the way the main window wires them. It checks the effects on session settings, local files and
 * the test server's folder on disk. Each test instance gets its own temp folder and Form, both
 * removed in Dispose. Helpers build the two linked list panes, bind a pane menu to a list and a
 * SyncSession, or set up a full server account. Answer lets a click that opens a modal window
 * return by closing that window from a pool thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using App.Config;
using AppContext = App.Config.AppContext;
using App.ContextMenus;
using App.Encoding;
using App.Entries;
using App.Menus;
using App.Session;
using App.Toolbar;
using MELVALOR.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The menus and their toolbar buttons, joined to a session and the lists as the main window joins them.
	/// </summary>
	[Collection("config.ini")]
	public class MenuTests : IDisposable
	{
		/// <summary>
		/// The folder is unique per test, and Dispose deletes it recursively.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N"));
		private readonly Form window = new Form();

		public MenuTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			window.Dispose();
			Directory.Delete(folder, true);
		}

		private string NewFile(string name, string text)
		{
			string path = Path.Combine(folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Finds a submenu by its type; when several share a type, the first one wins.
		/// </summary>
		private static T Item<T>(ToolStripDropDownItem menu) where T : ToolStripItem
		{
			return menu.DropDownItems.OfType<T>().First();
		}

		/// <summary>
		/// Matches the item's full text, including its access-key marker.
		/// </summary>
		private static ToolStripItem Item(ToolStripDropDownItem menu, string text)
		{
			return menu.DropDownItems.Cast<ToolStripItem>().First(item => item.Text == text);
		}

		[Fact]
		public void RecentFilesComeBackNewestFirstOnceEachAndUpToTheCount()
		{
			string config = Path.Combine(folder, "config.ini");
			string a = NewFile("a.mmd", ""), b = NewFile("b.mmd", ""), c = NewFile("c.mmd", ""), d = NewFile("d.mmd", "");
			// The menu keeps its list in the ini file under the given section, which the second
			// instance reads back.
			RecentFileMenu recent = new RecentFileMenu(new IniFile(config), "AccountHistory");
			// Only three entries show, so after the opens below the least recently used file, b,
			// drops out. By last use the order is d, a, c, b.
			recent.VisibleCount = 3;
			recent.Open(a, "A");
			recent.Open(b, "B");
			recent.Open(c, "C");
			// Reopening a moves it to the top and replaces its label with A2, instead of adding a
			// second entry.
			recent.Open(a, "A2");
			recent.Open(d, "D");
			File.Delete(c);

			RecentFileMenu again = new RecentFileMenu(new IniFile(config), "AccountHistory");
			again.VisibleCount = 3;
			// OfType keeps only the file entries among the built items.
			RecentFileMenu.RecentFileMenuItem[] items = again.BuildItems().OfType<RecentFileMenu.RecentFileMenuItem>().ToArray();

			// Each label is the position, the display name and the path in brackets, newest first.
			Assert.Equal(new[] { "1: D  [" + d + "]", "2: A2  [" + a + "]", "3: C  [" + c + "]" }, items.Select(item => item.Text));
			// A file that no longer exists stays listed, but cannot be chosen.
			Assert.Equal(new[] { true, true, false }, items.Select(item => item.Enabled));
		}

		[Fact]
		public void AnAccountOpensFromTheRecentFilesSavesFromTheToolbarAndCloses()
		{
			string file = Path.Combine(folder, "site.mmd");
			FtpSiteSettings site = new FtpSiteSettings();
			site.AccountName = "site";
			site.ServerAddress = "ftp.example.org";
			site.SaveAs(file);
			// Registers the account through the app's shared config store, the same store the file
			// menu reads.
			new RecentFileMenu(AppContext.ConfigFileStore, "AccountHistory").Open(file, "site");

			SyncSession session = new SyncSession();
			FileMenu menu = new FileMenu();
			menu.Document = session;
			// The third file button is save, and it starts disabled while no account is loaded.
			ToolStripButton save = menu.FileButtons[2];
			Assert.False(save.Enabled);

			menu.DropDownItems.OfType<RecentFileMenu.RecentFileMenuItem>().First(item => item.FilePath == file).PerformClick();
			Assert.Equal("ftp.example.org", session.Settings.ServerAddress);
			Assert.True(save.Enabled);

			session.Settings.ServerPort = 2100;
			// MarkDirty flags the change so that save writes it out; the port is then checked by
			// loading the file afresh.
			session.Settings.MarkDirty();
			save.PerformClick();
			FtpSiteSettings saved = new FtpSiteSettings();
			saved.Load(file);
			Assert.Equal(2100, saved.ServerPort);

			// The close item clears the session's settings, which disables save again.
			Item(menu, "閉じる(&C)").PerformClick();
			Assert.Null(session.Settings);
			Assert.False(save.Enabled);
		}

		/// <summary>
		/// The two lists in a window, linked, the local one showing the folder.
		/// </summary>
		private DirectoryListView ShowPanes(FtpSiteSettings site, out App.Remote.RemoteFileListView remote)
		{
			DirectoryListView local = new DirectoryListView();
			remote = new App.Remote.RemoteFileListView();
			window.Controls.Add(local);
			window.Controls.Add(remote);
			// PairedView links the local list to the remote one, as the main window does.
			local.PairedView = remote;
			window.Show();
			local.ShowDirectory(new DirectoryInfo(site.LocalFolderFullPath), site);
			return local;
		}

		/// <summary>
		/// The local pane's menu bound to a local list that shows the folder, with one file selected.
		/// </summary>
		private RemoteMenu LocalPane(SyncSession session, string selected, out DirectoryListView view)
		{
			FtpSiteSettings site = new FtpSiteSettings();
			site.LocalFolder = folder;
			session.Settings = site;
			App.Remote.RemoteFileListView remote;
			view = ShowPanes(site, out remote);
			RemoteMenu menu = new RemoteMenu();
			// The menu sits in a MenuStrip inside the window before it is bound.
			MenuStrip bar = new MenuStrip();
			bar.Items.Add(menu);
			window.Controls.Add(bar);
			menu.BindView(view);
			menu.Document = session;
			// The selection is set after binding, so the menu acts on this one file.
			view.SelectedEntries = new FileSystemInfo[] { new FileInfo(selected) };
			return menu;
		}

		[Fact]
		public void TheSubmenusSetAndClearTheirRuleOnTheSelection()
		{
			FileInfo text = new FileInfo(NewFile("a.txt", "text"));
			DirectoryListView view;
			SyncSession session = new SyncSession();
			RemoteMenu menu = LocalPane(session, text.FullName, out view);
			SyncActionSet rules = session.Settings.FileRules;

			// The first transfer-mode item adds an ASCII rule for the selected file and marks the
			// settings dirty.
			Item<TransferModeMenu>(menu).DropDownItems[0].PerformClick();
			Assert.Equal(TransferTypes.Ascii, rules.TransferTypes.GetTransferType(text));
			Assert.True(session.Settings.IsDirty);
			// The clearing item removes the file's entry altogether, rather than setting another
			// mode.
			Item(Item<TransferModeMenu>(menu), "自動選択の解除(&N)").PerformClick();
			Assert.Null(rules.TransferTypes.GetEntry2(text));

			// The second encoding item sets the JIS conversion for uploads of the file.
			Item<EncodingConvertMenu>(menu).DropDownItems[1].PerformClick();
			Assert.Equal(TextEncodingSetting.EncodingKind.Jis, rules.UploadCharsets.FindConversionOf(text).SelectedEncoding);

			// The first connection-menu item excludes the file from the filter, and the second
			// takes it back in.
			Item<ConnectionMenuItem>(menu).DropDownItems[0].PerformClick();
			Assert.False(rules.FileFilter.Accepts(text));
			Item<ConnectionMenuItem>(menu).DropDownItems[1].PerformClick();
			Assert.True(rules.FileFilter.Accepts(text));
		}

		[Fact]
		public void APaneMenusItemsMoveToTheListsContextMenuAndBack()
		{
			DirectoryListView view;
			RemoteMenu menu = LocalPane(new SyncSession(), NewFile("a.txt", "text"), out view);
			// The items live in one place at a time: opening the context menu takes all of them
			// from the pane menu, and opening the pane menu takes them back.
			int count = menu.DropDownItems.Count;

			view.ContextMenuStrip.Show(view, new System.Drawing.Point(0, 0));
			Assert.Equal(count, view.ContextMenuStrip.Items.Count);
			Assert.Equal(0, menu.DropDownItems.Count);
			view.ContextMenuStrip.Close();

			menu.ShowDropDown();
			Assert.Equal(count, menu.DropDownItems.Count);
			Assert.Equal(0, view.ContextMenuStrip.Items.Count);
			menu.HideDropDown();
		}

		[Fact]
		public void TheToolMenuListsTheToolsAndOpensTheSelectedFileWithOne()
		{
			string source = NewFile("a.txt", "text");
			string copy = Path.Combine(folder, "copy.txt");
			// The tool list is a global setting, so the old list is kept here and saved back in
			// finally, even if an assertion fails.
			ToolEntry[] tools = AppContext.Settings.ExtToolEntries;
			// %1 stands for the selected file. The first tool copies it to copy.txt, and the
			// second names a program that is absent.
			AppContext.Settings.ExtToolEntries = new ToolEntry[] { new ToolEntry("copy", "/bin/cp", "\"%1\" \"" + copy + "\""), new ToolEntry("gone", "/no/such/program", "%1") };
			AppContext.Settings.Save();
			try
			{
				DirectoryListView view;
				RemoteMenu menu = LocalPane(new SyncSession(), source, out view);
				ToolMenu toolMenu = Item<ToolMenu>(menu);

				Assert.Equal(new[] { "copy", "gone" }, toolMenu.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
				// A program that is not there gets no image.
				Assert.Null(toolMenu.DropDownItems[1].Image);
				Assert.True(toolMenu.Enabled);

				// The tool runs as its own process, so the copy is polled up to 100 times at 50
				// ms, five seconds in all.
				toolMenu.DropDownItems[0].PerformClick();
				for (int wait = 0; wait < 100 && !File.Exists(copy); wait++)
				{
					System.Threading.Thread.Sleep(50);
				}
				Assert.Equal("text", File.ReadAllText(copy));
			}
			finally
			{
				AppContext.Settings.ExtToolEntries = tools;
				AppContext.Settings.Save();
			}
		}

		/// <summary>
		/// An account on the test server with its own remote folder, and both panes with their menus joined to
		/// the session as the main window joins them. The start confirmation is off.
		/// </summary>
		private sealed class ServerPanes
		{
			public readonly SyncSession Session = new SyncSession();
			public readonly RemoteMenu LocalMenu = new RemoteMenu();
			public readonly RemoteItemMenu RemoteMenu = new RemoteItemMenu();
			public DirectoryListView Local;
			public App.Remote.RemoteFileListView Remote;
			/// <summary>
			/// RemoteRoot is the remote folder as a path on the server's disk, used to check
			/// results directly.
			/// </summary>
			public string RemoteRoot;
		}

		private ServerPanes OnServer()
		{
			ServerPanes panes = new ServerPanes();
			// The temp folder's name doubles as the remote folder name, so each test also has its
			// own folder on the server.
			string name = Path.GetFileName(folder);
			panes.RemoteRoot = Path.Combine(TestServer.Root, name);
			FtpSiteSettings site = new FtpSiteSettings();
			site.ServerAddress = TestServer.Host;
			site.ServerPort = TestServer.Port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.RemoteFolder = "/" + name;
			site.LocalFolder = Path.Combine(folder, "local");
			Directory.CreateDirectory(site.LocalFolder);
			panes.Session.Settings = site;
			// Made by the server's user, so that it can write there.
			new MELVALOR.IO.DirectoryInfo(panes.Session.Client, site.RemoteFolder).Create();
			panes.Local = ShowPanes(site, out panes.Remote);
			panes.Remote.ShowDirectory(new MELVALOR.IO.DirectoryInfo(panes.Session.Client, site.RemoteFolder), site);
			MenuStrip bar = new MenuStrip();
			// Both pane menus share one strip in the window.
			bar.Items.AddRange(new ToolStripItem[] { panes.LocalMenu, panes.RemoteMenu });
			window.Controls.Add(bar);
			panes.LocalMenu.BindView(panes.Local);
			panes.LocalMenu.Document = panes.Session;
			panes.RemoteMenu.BindListView(panes.Remote);
			panes.RemoteMenu.Session = panes.Session;
			return panes;
		}

		/// <summary>
		/// Clicks the item and answers the modal window (a message box or a dialog) that it opens as the user would,
		/// once it shows. It looks only until the click returns, so it answers no window of a later test.
		/// </summary>
		private static void Answer(DialogResult result, Action<Form> fill, ToolStripItem item)
		{
			// Set once the click returns; the pool thread checks it every 100 ms and stops looking
			// when it is set.
			System.Threading.ManualResetEvent clicked = new System.Threading.ManualResetEvent(false);
			System.Threading.ThreadPool.QueueUserWorkItem(state =>
			{
				while (!clicked.WaitOne(100))
				{
					// Any visible modal form counts, so a message box and a dialog are answered
					// the same way.
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
					if (dialog == null) continue;
					// The form belongs to the UI thread, so filling it and setting DialogResult,
					// which closes it, are marshalled there with BeginInvoke. The worker answers
					// one window and then ends.
					dialog.BeginInvoke((MethodInvoker)(() =>
					{
						if (fill != null) fill(dialog);
						dialog.DialogResult = result;
					}));
					return;
				}
			});
			try
			{
				// PerformClick blocks while the modal window runs, and returns once the worker has
				// answered it.
				item.PerformClick();
			}
			finally
			{
				// Set in finally so the worker stops even if the click throws.
				clicked.Set();
			}
		}

		[Fact]
		public void UploadAndDownloadFromThePanesRunTheTransfer()
		{
			bool confirm = AppContext.Settings.ForwardStartMessage;
			// The start confirmation would open a dialog for the click to wait on, so it is turned
			// off and the old value is restored in finally.
			AppContext.Settings.ForwardStartMessage = false;
			try
			{
				ServerPanes panes = OnServer();
				File.WriteAllText(Path.Combine(panes.Session.Settings.LocalFolderFullPath, "up.txt"), "up");
				File.WriteAllText(Path.Combine(panes.RemoteRoot, "down.txt"), "down");
				// The files were written outside the lists, so both lists are refreshed before
				// anything is selected.
				panes.Local.RefreshAll();
				panes.Remote.RefreshAll();

				panes.Local.SelectedEntries = new FileSystemInfo[] { new FileInfo(Path.Combine(panes.Session.Settings.LocalFolderFullPath, "up.txt")) };
				// The first upload button sends the local selection; further down, the first
				// remote mode button fetches the remote selection into the local folder.
				panes.LocalMenu.UploadButtons[0].PerformClick();
				Assert.Equal("up", File.ReadAllText(Path.Combine(panes.RemoteRoot, "up.txt")));

				panes.Remote.SelectedEntries = new MELVALOR.IO.FileSystemInfo[] { new MELVALOR.IO.FileInfo(panes.Session.Client, panes.Session.Settings.RemoteFolder + "/down.txt") };
				panes.RemoteMenu.ModeButtons[0].PerformClick();
				Assert.Equal("down", File.ReadAllText(Path.Combine(panes.Session.Settings.LocalFolderFullPath, "down.txt")));
			}
			finally
			{
				AppContext.Settings.ForwardStartMessage = confirm;
			}
		}

		[Theory]
		[InlineData(true, "転送終了")]
		[InlineData(false, null)]
		public void TheWindowTellsTheEndOfATransferOnlyWhenTheOptionAsksForIt(bool endMessage, string shown)
		{
			bool end = AppContext.Settings.ForwardEndMessage;
			AppContext.Settings.ForwardEndMessage = endMessage;
			try
			{
				using (App.Resources.MainForm form = new App.Resources.MainForm())
				{
					// The form keeps its session in a private field, which is read by reflection
					// so an account can be loaded into it.
					SyncSession session = (SyncSession)typeof(App.Resources.MainForm).GetField("syncSession", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
					FtpSiteSettings site = new FtpSiteSettings();
					site.ServerAddress = TestServer.Host;
					site.ServerPort = TestServer.Port;
					site.UserId = TestServer.User;
					site.Password = TestServer.Password;
					site.RemoteFolder = "/" + Path.GetFileName(folder);
					site.LocalFolder = folder;
					NewFile("up.txt", "up");
					// A separate session's client makes the remote folder, leaving the form's own
					// session alone until its settings are set.
					new MELVALOR.IO.DirectoryInfo(new SyncSession { Settings = site }.Client, site.RemoteFolder).Create();
					session.Settings = site;

					string caption = null;
					// The end message is the only modal window here, and its caption is recorded.
					// With the option off no window shows, so caption stays null.
					Answer(DialogResult.OK, box => caption = box.Text, Item((ToolStripDropDownItem)form.MainMenuStrip.Items[4], "クイックアップロード(&M)"));
					Assert.Equal("up", File.ReadAllText(Path.Combine(TestServer.Root, Path.GetFileName(folder), "up.txt")));
					Assert.Equal(shown, caption);
				}
			}
			finally
			{
				AppContext.Settings.ForwardEndMessage = end;
			}
		}

		[Fact]
		public void TheViewMenusTransferWaitsForAnAccount()
		{
			using (App.Resources.MainForm form = new App.Resources.MainForm())
			{
				// Run with no account loaded, the transfer item must leave the directory list
				// enabled.
				Item((ToolStripDropDownItem)form.MainMenuStrip.Items[5], "転送を実行(&E)").PerformClick();
				Assert.True(((Control)DialogTests.Field(form, "directoryListView")).Enabled);
			}
		}

		private static string Mode(string path)
		{
			// stat -c %a prints the access bits in octal, for example 604 for rw----r--.
			System.Diagnostics.Process stat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("stat", "-c %a \"" + path + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
			string mode = stat.StandardOutput.ReadToEnd().Trim();
			stat.WaitForExit();
			return mode;
		}

		[Fact]
		public void AttributesAreSetAndRegisteredAndDeleteRemovesOnBothSidesAfterItsQuestion()
		{
			ServerPanes panes = OnServer();
			string local = Path.Combine(panes.Session.Settings.LocalFolderFullPath, "gone.txt");
			File.WriteAllText(local, "x");
			new MELVALOR.IO.FileInfo(panes.Session.Client, panes.Session.Settings.RemoteFolder + "/page.html").ReadFrom(local);
			panes.Local.RefreshAll();
			panes.Remote.RefreshAll();
			MELVALOR.IO.FileInfo page = new MELVALOR.IO.FileInfo(panes.Session.Client, panes.Session.Settings.RemoteFolder + "/page.html");
			panes.Remote.SelectedEntries = new MELVALOR.IO.FileSystemInfo[] { page };

			// The second remote mode button opens the attribute dialog, which is filled with 604
			// and confirmed; the server file's mode is then read from disk.
			Answer(DialogResult.OK, dialog => ((App.Dialogs2.AttributeDialog)dialog).Permissions = new[] { new MELVALOR.IO.Permission("604") }, panes.RemoteMenu.ModeButtons[1]);
			Assert.Equal("604", Mode(Path.Combine(panes.RemoteRoot, "page.html")));

			// Registering stores the file's current 604 as a permission rule.
			Item(panes.RemoteMenu, "属性を自動設定リストに登録(&L)").PerformClick();
			Assert.Equal("604", panes.Session.Settings.FileRules.Permissions.FindPermission(page).PermissionCode);

			Answer(DialogResult.OK, null, Item(panes.RemoteMenu, "削除(&K)"));
			Assert.False(File.Exists(Path.Combine(panes.RemoteRoot, "page.html")));

			panes.Local.SelectedEntries = new FileSystemInfo[] { new FileInfo(local) };
			// Cancelling the question keeps the file, and only OK deletes it.
			Answer(DialogResult.Cancel, null, Item(panes.LocalMenu, "削除(&K)"));
			Assert.True(File.Exists(local));
			Answer(DialogResult.OK, null, Item(panes.LocalMenu, "削除(&K)"));
			Assert.False(File.Exists(local));
		}

		[Fact]
		public void TheFolderItemsMakeAFolderOnEitherSideAndExpandAndCollapseTheSelection()
		{
			ServerPanes panes = OnServer();
			string local = panes.Session.Settings.LocalFolderFullPath;
			Directory.CreateDirectory(Path.Combine(local, "sub", "deep"));
			panes.Local.RefreshAll();

			// Making the folder starts a rename, which EndRename ends at once.
			Item(panes.LocalMenu, "新しいフォルダを作成(&M)").PerformClick();
			Assert.True(Directory.Exists(Path.Combine(local, "NewFolder")));
			EndRename(panes.Local);

			panes.Local.SelectedEntries = new FileSystemInfo[] { new DirectoryInfo(Path.Combine(local, "sub")) };
			// Expanding lists the nested deep folder in the same list, and collapsing removes it
			// again.
			Item(panes.LocalMenu, "全て展開(&E)").PerformClick();
			Assert.Contains("deep", panes.Local.Items.Cast<ListViewItem>().Select(item => item.Text));
			Item(panes.LocalMenu, "折りたたみ(&C)").PerformClick();
			Assert.DoesNotContain("deep", panes.Local.Items.Cast<ListViewItem>().Select(item => item.Text));

			// With the remote root selected, the new folder goes inside it.
			panes.Remote.SelectedEntries = new MELVALOR.IO.FileSystemInfo[] { new MELVALOR.IO.DirectoryInfo(panes.Session.Client, panes.Session.Settings.RemoteFolder) };
			Item(panes.RemoteMenu, "新しいフォルダを作成(&M)").PerformClick();
			Assert.True(Directory.Exists(Path.Combine(panes.RemoteRoot, "NewFolder")));
			EndRename(panes.Remote);
		}

		/// <summary>
		/// Ends the rename that a new folder starts, as a click into the list does: the edit box loses the focus and
		/// keeps the name. Left open, Mono ends it later for a row that the list no longer holds, fails inside its
		/// ListView, and its handler for such failures ends the thread's message loop (Application.Exit), so that the
		/// next modal dialog of the thread closes as soon as it opens.
		/// </summary>
		private static void EndRename(ListView list)
		{
			// Moving the focus to the list ends the edit; false would mean the focus did not move.
			Assert.True(list.Focus());
		}

		[Fact]
		public void TheHomePageItemHandsTheAddressToTheBrowser()
		{
			string received = Path.Combine(folder, "address.txt");
			// The script writes its first argument to a file, so the address it is handed can be
			// read back.
			string browser = NewFile("browser.sh", "#!/bin/sh\necho \"$1\" > \"" + received + "\"\n");
			System.Diagnostics.Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
			// BROWSER is pointed at the script, so the address the item opens is expected to reach
			// it.
			Environment.SetEnvironmentVariable("BROWSER", browser);
			HelpMenu menu = new HelpMenu();
			MenuStrip bar = new MenuStrip();
			bar.Items.Add(menu);
			window.Controls.Add(bar);
			window.Show();

			Item(menu, "ホームページ(&S)").PerformClick();
			// The launch runs on its own, so the file is polled for up to five seconds.
			for (int wait = 0; wait < 100 && !File.Exists(received); wait++)
			{
				System.Threading.Thread.Sleep(50);
			}
			Assert.Equal(new App.Config.AppInfo().HomePageUrl, File.ReadAllText(received).Trim());
		}

		[Fact]
		public void TheLogButtonTogglesTheLogAndTellsItsOwnListeners()
		{
			SettingsMenu menu = new SettingsMenu();
			int log = 0, settings = 0;
			menu.LogChanged += (s, e) => log++;
			menu.SettingsChanged += (s, e) => settings++;

			// The first option button turns logging and its check mark on, and the second click
			// turns them off.
			menu.OptionButtons[0].PerformClick();
			Assert.True(menu.LogEnabled);
			Assert.True(menu.OptionButtons[0].Checked);
			menu.OptionButtons[0].PerformClick();

			Assert.False(menu.LogEnabled);
			Assert.Equal(2, log);
			// Two toggles raise LogChanged twice and SettingsChanged never.
			Assert.Equal(0, settings);
		}
	}
}
