/*
 * Handles a remote directory in two passes. The first LoadChildren lists the directory into
 * RemoteFile and RemoteDirectory children. An empty directory is kept or deleted at once;
 * otherwise a follow-up RemoteDirectory for the same path is appended after the children and
 * shares their createChildren list. That follow-up reports CanSelect only when every listed entry
 * is ChildrenReady, and its own LoadChildren keeps or deletes the directory by KeepWhenEmpty.
 * Subdirectories announce their follow-ups through ChildAdded, so a parent's follow-up also waits
 * on deeper ones.
 */
using System;
using System.Collections;
using MELVALOR;
using MELVALOR.Net;
using MELVALOR.IO;

namespace FtpEntries
{
	/// <summary>
	/// FTP環境上のディレクトリ情報を保持するクラスです。
	/// </summary>
	public partial class RemoteDirectory : FtpEntry
	{
		private partial class ChildAddedArgs
		{
			public ChildAddedArgs(RemoteDirectory child)
			{
				this.Child = child;
			}
		}
		/// <summary>
		/// Raised once by a first-pass listing that found content and carries the follow-up entry.
		/// Because the event is private, only the parent entry that created this one subscribes.
		/// </summary>
		private event ChildAddedHandler ChildAdded;
		private void OnChildAdded(ChildAddedArgs args)
		{
			if (ChildAdded != null) ChildAdded(this, args);
		}
		/// <summary>
		/// FTP環境上の<see cref="DirectoryInfo">DirectoryInfo</see>オブジェクトを
		/// 初期化します。
		/// </summary>
		/// <param name="ftpDir">初期化する<see cref="DirectoryInfo">DirectoryInfo</see>
		/// オブジェクト。</param>
		/// <param name="options">転送オプション。</param>
		public RemoteDirectory(DirectoryInfo ftpDir, i.TransferOptions options) : base(options)
		{
			this.ftpDir = ftpDir;
			// A null createChildren marks an entry that has not listed its directory yet;
			// LoadChildren branches on it.
			this.createChildren = null;
		}

		////////////////////////////////////////////////////////////////
		//

		/// <summary>
		/// ディレクトリとその配下の情報を取得できる状況かとうかを取得します。
		/// </summary>
		/// <value>配下が全て有効な場合は<c>true</c>。
		/// それ以外は<c>false</c>.</value>
		public override bool CanSelect
		{
			get
			{
				if (createChildren == null) return true;

				foreach (FtpEntry childEntry in createChildren)
				{
					if (!childEntry.ChildrenReady)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// この組み合わせの種類を取得します。
		/// </summary>
		/// <value>FTP側の情報。</value>
		public override j.EntryType Type { get { return j.EntryType.Remote; } }

		/// <summary>
		/// 隠しディレクトリかどうかを取得します。
		/// </summary>
		/// <value>常に<c>false</c>.</value>
		public override bool IsHidden { get { return false; } }

		/// <summary>
		/// リンクかどうかを取得します。
		/// </summary>
		/// <value>常に<c>false</c>.</value>
		public override bool IsLink { get { return false; } }

		/// <summary>
		/// サイズを取得します。
		/// </summary>
		/// <value>常に<c>0</c>.</value>
		public override long Size { get { return 0L; } }

		/// <summary>
		/// 親ディレクトリの絶対パスを取得します。
		/// </summary>
		/// <value><see cref="DirectoryInfo">DirectoryInfo</see>.FullName,
		/// <see cref="DirectoryInfo">DirectoryInfo</see>オブジェクトは、
		/// 親ディレクトリのオブジェクト。</value>
		public override string RemoteParentPath { get { return ftpDir.Parent.FullName; } }

		/// <summary>
		/// ローカル側の親ディレクトリのパスを取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override string LocalParentPath { get { return null; } }

		/// <summary>
		/// <see cref="DirectoryInfo">DirectoryInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value><c>ftpDir</c>。</value>
		public override FileSystemInfo RemoteItem { get { return ftpDir; } }

		/// <summary>
		/// ローカル側のパス情報を取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override System.IO.FileSystemInfo LocalItem { get { return null; } }

		/// <summary>
		/// ディレクトリの名称を取得します。
		/// </summary>
		/// <value>ディレクトリ名。</value>
		public override string Name { get { return ftpDir.Name; } }

		/// <summary>
		/// ターゲットの種類を取得します。
		/// </summary>
		/// <value>ディレクトリ。</value>
		public override EntryKind Kind { get { return EntryKind.Directory; } }

		/// <summary>
		/// 処理後の状態を取得します。
		/// </summary>
		/// <value>処理によって設定された状態。</value>
		public override EntryState State { get { return state; } }

		/// <summary>
		/// 空の場合にディレクトリを残すかどうかを取得します。
		/// </summary>
		/// <value>転送オプションによる判定結果。</value>
		public override bool KeepWhenEmpty { get { return transferOptions.KeepsDirectory(ftpDir); } }

		////////////////////////////////////////////////////////////////

		// <summary>
		// 配下の情報を取得し、空のディレクトリは必要に応じて削除します。
		// </summary>
		// <param name="client">FTPクライアント。</param>
		protected override void LoadChildren(FtpClient client)
		{
			// ftpDir is rebuilt on client when it belongs to another connection, so listing and
			// deletion use the connection passed in.
			if (ftpDir.FtpClient != client)
			{
				ftpDir = new DirectoryInfo(client, ftpDir.FullName);
			}

			if (createChildren == null)
			{
				ArrayList newList = new ArrayList();

				foreach (FileInfo childFile in ftpDir.GetFiles())
				{
					newList.Add(new RemoteFile(childFile, transferOptions));
				}

				foreach (DirectoryInfo childDir in ftpDir.GetDirectories())
				{
					RemoteDirectory childDirectory = new RemoteDirectory(childDir, transferOptions);
					newList.Add(childDirectory);
					childDirectory.ChildAdded += HandleChildAdded;
				}

				// A copy is taken so that adding the follow-up entry to newList below does not
				// also put it into createChildren, where CanSelect would check the entry against
				// itself.
				createChildren = new ArrayList(newList);

				// With zero files and zero subdirectories, KeepWhenEmpty alone decides between
				// Listed and deleting the directory, and no follow-up entry is made.
				if (createChildren.Count == 0)
				{
					//ディレクトリには何もなかった。
					if (this.KeepWhenEmpty)
					{
						//情報だけ取得
						informationString = "ディレクトリ情報を取得しました。";
						createdEntries = new FtpEntry[0];
						state = EntryState.Listed;
					}
					else
					{
						//ディレクトリを削除
						ftpDir.Delete(false);
						informationString = "ディレクトリを削除しました。";
						createdEntries = new FtpEntry[0];
						state = EntryState.Deleted;
					}
					return;
				}

				//自分自身にも処理をしなければならない。
				RemoteDirectory thisDirectory = new RemoteDirectory(ftpDir, transferOptions);
				// The list is shared, not copied, so a follow-up that HandleChildAdded later
				// appends to this entry's list also appears in thisDirectory's list.
				thisDirectory.createChildren = createChildren;
				newList.Add(thisDirectory);
				createdEntries = (FtpEntry[])newList.ToArray(typeof(FtpEntry));
				informationString = "ディレクトリ情報を取得しました。";
				state = EntryState.Listed;
				// The parent entry, if any, adds thisDirectory to its own wait list through
				// HandleChildAdded.
				OnChildAdded(new ChildAddedArgs(thisDirectory));
			}
			else
			{
				//情報だけ取得
				if (this.KeepWhenEmpty)
				{
					// This branch runs when createChildren is already set, as on a follow-up
					// entry; here the directory is kept and only reported as listed.
					informationString = "ディレクトリ情報を取得しました。";
					createdEntries = new FtpEntry[0];
					state = EntryState.Listed;
				}
				else
				{
					//ディレクトリを削除
					ftpDir.Delete(false);
					informationString = "ディレクトリを削除しました。";
					createdEntries = new FtpEntry[0];
					state = EntryState.Deleted;
				}
			}
		}

		/// <summary>
		/// 子ディレクトリで作成された情報を配下の一覧に追加します。
		/// </summary>
		/// <param name="sender">イベントの送信元。</param>
		/// <param name="e">追加された情報。</param>
		void HandleChildAdded(object sender, ChildAddedArgs e)
		{
			// This appends to the list this entry shares with its follow-up, so the follow-up's
			// CanSelect also waits for the added entry.
			createChildren.Add(e.Child);
		}
	}
}
