/*
 * Reflects a batch of processed items in the two file panes. HandleDrop sorts each DropItem by its
 * concrete node type into a local list and a remote list. It runs ShowRemoteFiles before
 * ShowLocalFiles, then updates both views, and any exception goes to Ui.ErrorReporter. Each Show
 * method removes delete entries that lack permission from its own pane, opens the directory to
 * show, and selects the items. It then clears the selection in the opposite pane, refreshes that
 * pane and focuses it.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Controllers
{
	/// <summary>
	/// 加工したファイル一覧の表示クラスです。
	/// </summary>
	public class DropController
	{
		private Ftp.FtpSession session;
		private LocalItems.RemoteView localView;
		private RemoteItems.LocalView remoteView;
		/// <summary>
		/// ファイル一覧の FTP、加工したローカルファイル一覧、加工したリモートファイル一覧から初期化する。
		/// </summary>
		/// <param name="_ftp">表示対象となるファイルを含むファイル一覧の FTP。</param>
		/// <param name="_local">加工したローカルファイル一覧。</param>
		/// <param name="_remote">加工したリモートファイル一覧。</param>
		public DropController(Ftp.FtpSession _ftp, LocalItems.RemoteView _local, RemoteItems.LocalView _remote)
		{
			this.session = _ftp;

			this.localView = _local;
			this.remoteView = _remote;
		}

		private void ShowLocalFiles(FtpItems.DropItem[] _files)
		{
			// IsUpdating stays true while entries are removed and the directory is opened, and is
			// reset before the selection is set.
			this.localView.IsUpdating = true;

			FileSystemInfo root = null;

			foreach (FtpItems.DropItem file in _files)
			{
				// A delete node without permission is taken out of the pane and skipped, so it
				// never decides which directory is opened.
				if (file is FtpItems.LocalDirectoryDeleteNode || file is FtpItems.LocalFileDeleteNode)
				{
					if (!file.HasPermission)
					{
						this.localView.RemoveLocalItem(file.LocalInfo);
						continue;
					}
				}

				// Only the first item that is kept sets the root: with permission it is the item
				// itself, otherwise its containing folder, which is the Directory of a file or the
				// Parent of a folder.
				if (root == null)
				{
					if (file.HasPermission || _files.Length == 0) root = file.LocalInfo;
					else if (file.LocalInfo is System.IO.FileInfo) root = ((System.IO.FileInfo)file.LocalInfo).Directory;
					else root = ((System.IO.DirectoryInfo)file.LocalInfo).Parent;
				}
			}

			if (root != null)
				this.localView.OpenLocalDirectory(root);

			this.localView.IsUpdating = false;

			// The selection covers every passed item, including those just removed from the pane.
			FileSystemInfo[] copy = new FileSystemInfo[_files.Length];
			for (int loop = 0; loop < _files.Length; loop++) copy[loop] = _files[loop].LocalInfo;

			this.localView.SelectedLocalItems = copy;
			// The remote pane loses its own selection, is refreshed, and takes the focus.
			this.remoteView.ClearSelection();
			this.remoteView.RefreshItems();
			this.remoteView.Focus();
		}
		private void ShowRemoteFiles(FtpItems.DropItem[] _files)
		{
			this.remoteView.IsUpdating = true;

			MELVALOR.IO.FileSystemInfo root = null;

			foreach (FtpItems.DropItem file in _files)
			{
				// Same rule as the local pass, applied to the remote node types.
				if (file is FtpItems.RemoteDirectoryNode || file is FtpItems.RemoteFileDeleteNode)
				{
					if (!file.HasPermission)
					{
						this.remoteView.RemoveRemoteItem(file.RemoteInfo);
						continue;
					}
				}

				if (root == null)
				{
					if (file.HasPermission || _files.Length == 0) root = file.RemoteInfo;
					else if (file.RemoteInfo is MELVALOR.IO.FileInfo) root = ((MELVALOR.IO.FileInfo)file.RemoteInfo).Directory;
					else root = ((MELVALOR.IO.DirectoryInfo)file.RemoteInfo).Parent;
				}
			}

			if (root != null)
				this.remoteView.OpenRemoteDirectory(root);

			this.remoteView.IsUpdating = false;

			MELVALOR.IO.FileSystemInfo[] copy = new MELVALOR.IO.FileSystemInfo[_files.Length];
			for (int loop = 0; loop < _files.Length; loop++) copy[loop] = _files[loop].RemoteInfo;

			this.remoteView.SelectedRemoteItems = copy;
			this.localView.ClearSelection();
			this.localView.RefreshItems();
			this.localView.Focus();
		}

		/// <summary>
		/// 指定されたファイルが加工対象となったことをファイル一覧に反映します。
		/// </summary>
		/// <param name="_files">加工対象となったファイル。</param>
		public void HandleDrop(FtpItems.DropItem[] _files)
		{
			try
			{
				this.localView.Enabled = true;
				this.remoteView.Enabled = true;

				// An empty batch still re-enables and updates both views, with no change to the
				// selection.
				if (_files.Length == 0)
				{
					this.localView.UpdateView();
					this.remoteView.UpdateView();

					return;
				}

				ArrayList localfiles = new ArrayList();
				ArrayList remotefiles = new ArrayList();

				foreach (FtpItems.DropItem file in _files)
				{
					// An item whose type matches neither test is left out of both lists.
					if (file is FtpItems.MirroredDirectoryNode || file is FtpItems.DownloadFileNode || file is FtpItems.LocalDirectoryDeleteNode || file is FtpItems.LocalFileDeleteNode || file is FtpItems.LocalFileCopyNode || file is FtpItems.LocalDirectoryCopyNode) localfiles.Add(file);
					if (file is FtpItems.SyncDirectoryNode || file is FtpItems.UploadFileNode || file is FtpItems.RemoteDirectoryNode || file is FtpItems.RemoteFileDeleteNode) remotefiles.Add(file);
				}

				// Remote runs first, so when both lists have items the local pass runs last. It
				// clears the remote selection set just before, and the focus ends on the remote
				// view.
				if (0 < remotefiles.Count) this.ShowRemoteFiles((FtpItems.DropItem[])(remotefiles.ToArray(typeof(FtpItems.DropItem))));
				if (0 < localfiles.Count) this.ShowLocalFiles((FtpItems.DropItem[])(localfiles.ToArray(typeof(FtpItems.DropItem))));

				this.localView.UpdateView();
				this.remoteView.UpdateView();
			}
			catch (System.Exception error)
			{
				Ui.ErrorReporter.Report(error);
			}
		}
	}
}
