/*
 * A transfer-list item that applies a stored access permission to one remote file or folder. It
 * has no size, is never queued, reports no local side, and its status is always Permission. The
 * remote parent path comes from context.Rules, using the file's Directory or the folder's Parent.
 * Execute first makes sure the target is bound to the client doing the work, then assigns the
 * permission and records a status message that includes the permission code.
 */
using System;
using MELVALOR.IO;
using MELVALOR.Net;

namespace FtpItems {
	///<summary>属性変更リストアイテムのデータモデル</summary>
	public class PermissionItem : DropItem {
		/// <summary>対象の FileSystemInfo</summary>
		private FileSystemInfo target;
		/// <summary>アクセス権</summary>
		private Permission permission;

		/// <summary>アイテムの種類</summary>
		public override j.ItemType ItemKind { get { return j.ItemType.Permission; } }
		/// <summary>待機中か</summary>
		public override bool IsQueued { get { return false; } }
		/// <summary>サイズを持つか</summary>
		public override bool HasSize { get { return false; } }
		/// <summary>ファイルサイズ</summary>
		public override long Size { get { return 0; } }

		/// <summary>コンストラクタ</summary>
		/// <param name="data">対象の FileSystemInfo</param>
		/// <param name="permission">アクセス権</param>
		/// <param name="context">転送の情報</param>
		public PermissionItem(FileSystemInfo data, Permission permission, i.TransferContext context) : base(context) {
			this.target = data;
			this.permission = permission;
		}

		/// <summary>選択できるか</summary>
		public override bool IsSelectable { get { return true; } }

		/// <summary>FTP側の親フォルダのパス</summary>
		public override string RemoteParentPath {
			get {
				if (target is FileInfo) {
					// For a file, the parent is its containing directory, mapped to a remote path
					// through the rules.
					return context.Rules.GetRemotePath(((FileInfo)target).Directory);
				}
				// Any target that is not a FileInfo is cast to DirectoryInfo; a folder at the root
				// may have a null Parent here.
				return context.Rules.GetRemotePath(((DirectoryInfo)target).Parent);
			}
		}

		/// <summary>ローカル側の親フォルダのパス</summary>
		public override string LocalParentPath { get { return string.Empty; } }

		/// <summary>FTP側の FileSystemInfo</summary>
		public override FileSystemInfo RemoteInfo { get { return target; } }

		/// <summary>ローカル側の FileSystemInfo</summary>
		public override System.IO.FileSystemInfo LocalInfo { get { return null; } }

		/// <summary>名前</summary>
		public override string Name { get { return target.Name; } }

		/// <summary>対象の種類</summary>
		public override FileNode.NodeAction Action {
			get {
				if (target is FileInfo) {
					return FileNode.NodeAction.File;
				}
				return FileNode.NodeAction.Directory;
			}
		}

		/// <summary>状態</summary>
		public override FileNode.NodeStatus Status { get { return FileNode.NodeStatus.Permission; } }

		/// <summary>アクセス権を持つか</summary>
		public override bool HasPermission { get { return false; } }

		/// <summary>Permissionの再設定</summary>
		/// <param name="client">FtpClient</param>
		protected override void Execute(FtpClient client) {
			// The target may have been listed through a different client. It is rebuilt from its
			// FullName so that the permission change is made on an object bound to the client that
			// runs this item.
			if (target.FtpClient != client) {
				if (target is FileInfo) {
					target = new FileInfo(client, target.FullName);
				}
				else {
					target = new DirectoryInfo(client, target.FullName);
				}
			}
			// The permission is set on the target object bound to client.
			target.Permission = permission;
			statusMessage = "属性を変更しました。[" + permission.PermissionCode + "]";
		}
	}
}
