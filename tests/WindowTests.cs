/*
 * Tests the main window's parts against a live session on the shared test server: the paired local
 * and server lists, renaming, the transfer list and status bar, per-connection log tabs, drag and
 * drop in both directions, sorting, size-column comparison, stored column orders and the
 * collapsible log panel. Each test gets a unique name, used both for its local temporary folder
 * and for its server folder under the account's RemoteFolder, and the constructor sets up the
 * account and session around it. Message dialogs are quieted for the test's lifetime so nothing
 * waits for a user. Work that background threads report back on runs inside the window's message
 * loop through RunInWindow, or is polled through Pump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Config;
using App.Encoding;
using App.Entries;
using App.Listing;
using App.Listing2;
using App.Remote;
using App.Resources;
using App.Session;
using Ftp.Ui;
using LayoutPanels;
using Logging.Ui;
using Progress;
using Sessions2;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The parts of the main window, joined to a session as the window joins them: both file lists, the transfer
	/// list, the log tabs and the status bar; and the rules they rest on (ordering, size columns, column orders).
	/// </summary>
	[Collection("config.ini")]
	public class WindowTests : IDisposable
	{
		/// <summary>
		/// One name serves as the local folder, the server folder and the text of each list's root
		/// row.
		/// </summary>
		private readonly string name = "window-" + Guid.NewGuid().ToString("N");
		private readonly string local;
		private readonly FtpSiteSettings site = new FtpSiteSettings();
		private readonly SyncSession session = new SyncSession();
		private readonly Form window = new Form();

		public WindowTests()
		{
			local = Path.Combine(Path.GetTempPath(), name);
			Directory.CreateDirectory(local);
			// QuietMode keeps message dialogs from blocking the test; Dispose turns it off again.
			MessageDialogs.QuietMode = true;
			site.ServerAddress = TestServer.Host;
			site.ServerPort = TestServer.Port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.RemoteFolder = "/" + name + "/";
			site.LocalFolder = local;
			// The account is handed to the session only after every field is set, because
			// session.Client uses it to reach the server.
			session.Settings = site;
		}

		public void Dispose()
		{
			MessageDialogs.QuietMode = false;
			window.Dispose();
			Directory.Delete(local, true);
		}

		private void Local(string path, string text)
		{
			// Missing parent folders are created first, so nested paths such as same/inner.txt can
			// be written.
			string file = Path.Combine(local, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
		}

		private void Remote(string path, string text)
		{
			// Creates the test's server folder and the file's direct parent when missing (for
			// same/r.txt the full path /name/same/r.txt gives the parent /name/same), then uploads
			// the text as UTF-8 bytes.
			MELVALOR.IO.DirectoryInfo folder = new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name);
			if (!folder.Exists) folder.Create();
			string full = "/" + name + "/" + path;
			string parent = full.Substring(0, full.LastIndexOf('/'));
			MELVALOR.IO.DirectoryInfo directory = new MELVALOR.IO.DirectoryInfo(session.Client, parent);
			if (!directory.Exists) directory.Create();
			new MELVALOR.IO.FileInfo(session.Client, full).ReadFrom(new MemoryStream(Encoding.UTF8.GetBytes(text)));
			// The client's list cache is refreshed so later listings include the file just
			// written.
			session.Client.ListCacheRefresh();
		}

		private static string[] Rows(ListView list)
		{
			// Each row becomes its text behind one space per indent level, so the tree shape
			// compares as strings, for example " same" for a child of the root.
			return list.Items.Cast<ListViewItem>().Select(item => new string(' ', item.IndentCount) + item.Text).ToArray();
		}

		private static FileNode Row(ListView list, string text)
		{
			// Throws if no row has that text, which fails the test at that point.
			return list.Items.Cast<FileNode>().First(item => item.Text == text);
		}

		/// <summary>Runs the message loop until the condition holds (calls from other threads come in through it).</summary>
		private static void Pump(Func<bool> done)
		{
			// Gives up after 200 rounds of 25 ms, about five seconds, without failing itself; the
			// assertion that follows reports a condition that never held.
			for (int wait = 0; wait < 200 && !done(); wait++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(25);
			}
		}

		/// <summary>
		/// Runs the action in the window's message loop, as the program runs (the transfer waits in that loop
		/// while its connections report back through the window).
		/// </summary>
		private void RunInWindow(Action action)
		{
			Exception failure = null;
			// The action runs from the Shown event, once the loop is already running, and the
			// window is closed whether it passed or threw, which ends Application.Run.
			window.Shown += (sender, e) =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					failure = ex;
				}
				window.Close();
			};
			Application.Run(window);
			// A failure is rethrown outside the loop, with the caught exception kept as the inner
			// exception.
			if (failure != null) throw new Exception(failure.Message, failure);
		}

		[Fact]
		public void TheListsShowTheLocalFolderAndTheServerFolderPairedAndFoldersOpenCloseAndReload()
		{
			Local("same/inner.txt", "x");
			// 1025 bytes is one byte over a kilobyte, so its size column must read 2KB.
			Local("only-local.txt", new string('a', 1025));
			Remote("same/r.txt", "y");
			Remote("only-remote.txt", "z");
			DirectoryListView localList = new DirectoryListView();
			RemoteFileListView remoteList = new RemoteFileListView();
			// Pairing the local list with the server list is what gives rows their Counterpart.
			localList.PairedView = remoteList;

			localList.ShowDirectory(new DirectoryInfo(local), site);
			remoteList.ShowDirectory(new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name), site);

			// The root row, then its folders before its files.
			Assert.Equal(new[] { name, " same", " only-local.txt" }, Rows(localList));
			Assert.Equal(new[] { name, " same", " only-remote.txt" }, Rows(remoteList));
			// Entries of the same kind and name are counterparts; the others have none.
			Assert.Same(Row(remoteList, "same"), Row(localList, "same").Counterpart);
			Assert.Null(Row(localList, "only-local.txt").Counterpart);
			// Sizes are whole kilobytes rounded up.
			Assert.Equal("2KB", Row(localList, "only-local.txt").SubItems[1].Text);
			// The fourth column of the server list shows the file's permission code.
			Assert.Equal("644", Row(remoteList, "only-remote.txt").SubItems[3].Text);

			// Expanding inserts a folder's children right below it, one indent deeper; collapsing
			// removes them again.
			Row(localList, "same").Expand();
			Assert.Equal(new[] { name, " same", "  inner.txt", " only-local.txt" }, Rows(localList));
			Row(remoteList, "same").Expand();
			Assert.Equal(new[] { name, " same", "  r.txt", " only-remote.txt" }, Rows(remoteList));
			Row(localList, "same").Collapse();
			Assert.Equal(new[] { name, " same", " only-local.txt" }, Rows(localList));

			Local("new.txt", "n");
			File.Delete(Path.Combine(local, "only-local.txt"));
			// UpdateView rereads the folder and keeps open folders open, as the server list shows:
			// same stays expanded with both r.txt and r2.txt.
			localList.UpdateView();
			Assert.Equal(new[] { name, " same", " new.txt" }, Rows(localList));
			Remote("same/r2.txt", "n");
			remoteList.UpdateView();
			Assert.Equal(new[] { name, " same", "  r.txt", "  r2.txt", " only-remote.txt" }, Rows(remoteList));

			// ResetView empties the list entirely, the root row included.
			localList.ResetView();
			Assert.Empty(localList.Items);
		}

		[Fact]
		public void RowsAreRenamedOnBothSidesAndARefusedNameKeepsTheOld()
		{
			Local("a.txt", "a");
			Remote("b.txt", "b");
			DirectoryListView localList = new DirectoryListView();
			RemoteFileListView remoteList = new RemoteFileListView();
			localList.PairedView = remoteList;
			localList.ShowDirectory(new DirectoryInfo(local), site);
			remoteList.ShowDirectory(new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name), site);

			// Rename returns whether the entry was renamed; the server side is checked through the
			// files under TestServer.Root.
			Assert.True(Row(localList, "a.txt").Rename("a2.txt"));
			Assert.True(Row(remoteList, "b.txt").Rename("b2.txt"));
			Assert.True(File.Exists(Path.Combine(local, "a2.txt")));
			Assert.True(File.Exists(Path.Combine(TestServer.Root, name, "b2.txt")));
			// A name inside a folder that does not exist is refused: Rename returns false and the
			// file keeps its current name b2.txt.
			Assert.False(Row(remoteList, "b.txt").Rename("no/such/b3.txt"));
			Assert.True(File.Exists(Path.Combine(TestServer.Root, name, "b2.txt")));
		}

		[Fact]
		public void ATransferListsEachJobWithItsResultAndTheStatusBarTellsTheEnd()
		{
			Local("a.txt", "a");
			Local("b/c.txt", "c");
			LocalFileListView progress = new LocalFileListView();
			TransferStatusBar statusBar = new TransferStatusBar();
			window.Controls.Add(progress);
			window.Controls.Add(statusBar);
			progress.Source = session.Statistics;
			statusBar.Session = session;
			RunInWindow(() => Transfer(progress, statusBar));
		}

		private void Transfer(LocalFileListView progress, TransferStatusBar statusBar)
		{
			// AddTask starts the upload of the whole local folder; the list fills as items are
			// reported, so the test waits until it holds every counted item.
			session.AddTask(new LocalToRemoteBuilder(new DirectoryInfo(local), site));
			Pump(() => progress.Items.Count == session.Statistics.ItemCount);

			// Rows are keyed by their server path, with the result text as the value; the columns
			// are read by Stage index.
			Dictionary<string, string> results = progress.Items.Cast<ListViewItem>().ToDictionary(item => item.SubItems[(int)Stage.Remote].Text, item => item.SubItems[(int)Stage.Comment].Text);
			// The expected texts are the program's own result messages, one for an uploaded file
			// and one for a created folder.
			Assert.Equal("ファイルをアップロードしました。", results["/" + name + "/a.txt"]);
			Assert.Equal("ディレクトリを作成しました。", results["/" + name + "/b"]);
			Assert.Equal("ファイルをアップロードしました。", results["/" + name + "/b/c.txt"]);
			// a.txt holds one byte, and the length column shows the plain number.
			Assert.Equal("1", progress.Items.Cast<ListViewItem>().First(item => item.Text == "a.txt").SubItems[(int)Stage.Length].Text);
			// The status bar is updated apart from the list, so it gets its own wait.
			Pump(() => statusBar.Items[0].Text != string.Empty);
			Assert.Equal("ファイルの転送が終了しました", statusBar.Items[0].Text);
			// The fifth status panel shows done over total, here the same count twice.
			Assert.Equal(session.Statistics.ItemCount + "/" + session.Statistics.ItemCount, statusBar.Items[4].Text);

			progress.ResetItems();
			Assert.Empty(progress.Items);
		}

		[Fact]
		public void EachConnectionGetsALogTabWithItsCommandsAndRepliesUntilItIsReleased()
		{
			SessionTabControl tabs = new SessionTabControl();
			window.Controls.Add(tabs);
			window.Show();
			tabs.Session = session;
			// A new account closes the connection the constructor's account may have opened.
			session.Settings = site;

			MELVALOR.Net.FtpClient client = session.Client;

			// After the account is set again, only the session's own connection has a tab, and
			// that tab belongs to its client.
			FtpLogTabPage page = (FtpLogTabPage)Assert.Single(tabs.TabPages.Cast<TabPage>());
			Assert.Same(client, page.Client);
			LogTextBox box = page.Controls.OfType<LogTextBox>().Single();
			// 230 is the FTP reply to a completed login, so waiting for it means the logon
			// commands and replies have reached the tab.
			Pump(() => box.Text.Contains("230 "));
			// Writes what the log thread has not written yet.
			box.IsStopped = false;
			// Commands sent to the server are logged behind a > prefix.
			Assert.Contains("> USER " + TestServer.User, box.Text);
			Assert.Contains("230 ", box.Text);

			// A transfer's connections have their tabs while they run, and lose them all when released.
			Local("up.txt", "u");
			session.AddTask(new LocalToRemoteBuilder(new DirectoryInfo(local), site));
			// Waits for the tab count to return to one, the session's own page.
			Pump(() => tabs.TabPages.Count == 1);
			Assert.Same(page, Assert.Single(tabs.TabPages.Cast<TabPage>()));

			// Assigning the account again releases every connection and with them every tab,
			// including the session's.
			session.Settings = site;
			Pump(() => tabs.TabPages.Count == 0);
			Assert.Empty(tabs.TabPages);
		}

		/// <summary>A server list that can be handed a drop as the window hands it one.</summary>
		private class DropTargetList : RemoteFileListView
		{
			/// <summary>
			/// Aims at a point just inside the row's top-left corner, converted to screen
			/// coordinates as a real drop gives them, and calls OnDragDrop directly with Copy both
			/// allowed and chosen.
			/// </summary>
			public void Drop(IDataObject data, FileNode node)
			{
				System.Drawing.Rectangle bounds = node.Bounds;
				System.Drawing.Point point = PointToScreen(new System.Drawing.Point(bounds.X + 2, bounds.Y + 2));
				OnDragDrop(new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy));
			}
		}

		[Fact]
		public void LocalFilesDroppedOnAServerFolderAreUploadedIntoIt()
		{
			Local("a.txt", "dropped");
			Remote("target/old.txt", "o");
			DirectoryListView localList = new DirectoryListView();
			DropTargetList remoteList = new DropTargetList();
			localList.PairedView = remoteList;
			window.Controls.Add(remoteList);
			// Nothing keeps the DropController in a variable, so building it must be what joins it
			// to the lists and the window.
			new DropController(session, localList, remoteList, window);
			remoteList.ShowDirectory(new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name), site);
			DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(local, "a.txt") });

			// "target" has no local counterpart, so nothing is asked and only the server side gets the file.
			RunInWindow(() => remoteList.Drop(data, Row(remoteList, "target")));

			// The file must land inside target, read back from the server's folder on disk.
			Assert.Equal("dropped", File.ReadAllText(Path.Combine(TestServer.Root, name, "target", "a.txt")));
		}

		[Fact]
		public void ServerEntriesDraggedOutArriveInTheFolderTheDragHandsOver()
		{
			Remote("out/in.txt", "i");
			Remote("b.txt", "b");
			MELVALOR.IO.DirectoryInfo folder = new MELVALOR.IO.DirectoryInfo(session.Client, "/" + name);
			DragOperation operation = new DragOperation(session);
			DataObject data = new DataObject();

			// Building FileDropDataObject fills data with local paths for the entries; Execute
			// then fetches the entries into those paths, folders with their contents.
			new FileDropDataObject(folder.GetDirectories().Concat<MELVALOR.IO.FileSystemInfo>(folder.GetFiles()).ToArray(), data, operation);
			string[] paths = (string[])data.GetData(DataFormats.FileDrop);
			operation.Execute();

			// Only the file names are compared, after sorting, since the folder the drag hands
			// over is not fixed.
			Assert.Equal(new[] { "b.txt", "out" }, paths.Select(Path.GetFileName).OrderBy(path => path));
			Assert.Equal("i", File.ReadAllText(Path.Combine(paths.First(path => path.EndsWith("out")), "in.txt")));
			Assert.True(operation.IsFinished);
		}

		[Theory]
		[InlineData(0, SortOrder.Ascending, "d1,d2,a.txt,b.txt,c.txt")]
		[InlineData(0, SortOrder.Descending, "d2,d1,c.txt,b.txt,a.txt")]
		// By size: equal sizes fall back to the name; folders stay in front.
		[InlineData(1, SortOrder.Ascending, "d1,d2,b.txt,c.txt,a.txt")]
		public void FoldersComeFirstThenTheEntriesInTheChosenOrder(int column, SortOrder order, string expected)
		{
			// a.txt gets three bytes and b.txt and c.txt one each; d2 is created before d1, so the
			// name order cannot come from creation order.
			Local("a.txt", "aaa");
			Local("b.txt", "b");
			Local("c.txt", "c");
			Directory.CreateDirectory(Path.Combine(local, "d2"));
			Directory.CreateDirectory(Path.Combine(local, "d1"));
			DirectoryInfo folder = new DirectoryInfo(local);
			List<FileEntryNode> nodes = new List<FileEntryNode>();
			// Files are added before folders, so folders coming first must be the sorter's doing.
			nodes.AddRange(folder.GetFiles().Select(file => (FileEntryNode)new LocalFile(file, site)));
			nodes.AddRange(folder.GetDirectories().Select(directory => (FileEntryNode)new LocalFolderItem(directory, false, site)));
			ColumnSorter sorter = new ColumnSorter();
			sorter.Column = column;
			sorter.Order = order;

			nodes.Sort(sorter.Compare);

			Assert.Equal(expected, string.Join(",", nodes.Select(node => node.Info.Name)));
		}

		/// <summary>
		/// Sizes with thousands separators compare as numbers: 1,234KB is larger than 999KB, and an
		/// empty size sorts before any number.
		/// </summary>
		[Theory]
		[InlineData("1,234KB", "999KB", 1)]
		[InlineData("2KB", "2KB", 0)]
		[InlineData("", "1KB", -1)]
		public void SizeColumnsCompareByTheNumber(string left, string right, int expected)
		{
			// Priority._size chooses the size comparison on the file list's header.
			Assert.Equal(expected, Math.Sign(new SortableColumnHeader(Priority._size).Compare(left, right)));
			// The transfer list's size column pads the text, so "1,000" comes after "999".
			Assert.Equal(expected, Math.Sign(new ResultColumnHeader(Stage.Length).Compare(left.Replace("KB", ""), right.Replace("KB", ""))));
		}

		[Fact]
		public void AStoredColumnOrderNamesTheColumnsByNumber()
		{
			// Each stored number is a Stage index, so 4, 0, 5 give Comment, Name, Connect, and an
			// empty string returns the default array itself rather than an equal one.
			Assert.Equal(new[] { Stage.Comment, Stage.Name, Stage.Connect }, ResultColumnHeader.ParseColumns("4,0,5", ResultColumnHeader.DefaultOrder));
			Assert.Same(ResultColumnHeader.DefaultOrder, ResultColumnHeader.ParseColumns("", ResultColumnHeader.DefaultOrder));
			// CreateColumns builds the headers in the order it is given, titled with the program's
			// column names.
			Assert.Equal(new[] { "名前", "ローカル", "リモート", "サイズ", "結果", "処理した接続" }, ResultColumnHeader.CreateColumns(ResultColumnHeader.DefaultOrder).Select(column => column.Text));
		}

		[Fact]
		public void TheLogPanelHidesAndShowsItsDockedControlOnlyWhenCollapsible()
		{
			SplitPanel panel = new SplitPanel();
			TextBox fill = new TextBox(), docked = new TextBox();
			panel.FillControl = fill;
			panel.DockControl = docked;
			window.Controls.Add(panel);
			window.Show();
			int changes = 0;
			// Counts how often the visibility event fires.
			panel.SubPanelVisibleChanged += (sender, e) => changes++;

			panel.SubPanelVisible = false;
			// Setting the same value twice raises the event only once.
			panel.SubPanelVisible = false;
			Assert.False(docked.Visible);
			Assert.Equal(1, changes);

			// Turning Collapsible off shows the docked control even though SubPanelVisible was
			// false; once it is back on, setting SubPanelVisible to true fires the second change.
			panel.Collapsible = false;
			Assert.True(docked.Visible);
			panel.Collapsible = true;
			panel.SubPanelVisible = true;
			Assert.True(docked.Visible);
			Assert.Equal(2, changes);
		}
	}
}
