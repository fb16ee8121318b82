using System;
using MELVALOR.Net;
using MELVALOR.IO;

namespace FtpEntries
{
    /// <summary>
    /// FTP環境上のパス情報に属性情報を付加を表すクラスです。
    /// </summary>
    public partial class PermissionEntry : FtpEntry
    {
        /// <summary>
		/// FTP環境上のパス情報に属性情報を付加を保持する
		/// <see cref="FileSystemInfo">FileSystemInfo</see>
		/// オブジェクトと、<see cref="Permission">Permission</see>
		/// オブジェクトを初期化します。
        /// </summary>
        /// <param name="ftpFsi">初期化する
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。</param>
        /// <param name="ftpPermission">初期化する
		/// <see cref="Permission">Permission</see>オブジェクト。</param>
        /// <param name="options">転送オプション。</param>
        public PermissionEntry(FileSystemInfo ftpFsi, Permission ftpPermission, i.TransferOptions options)
            : base(options)
        {
            // ftpFsi is expected to be either a MELVALOR FileInfo or DirectoryInfo; RemoteParentPath,
            // Kind and LoadChildren cast to DirectoryInfo whenever it is not a FileInfo.
            this.ftpFsi = ftpFsi;
            this.ftpPermission = ftpPermission;
        }

        ////////////////////////////////////////////////////////////////
        //

        /// <summary>
        /// この組み合わせが選択可能かどうかを取得します。
        /// </summary>
        /// <value>常に<c>true</c>.</value>
        public override bool CanSelect { get { return true; } }

        /// <summary>
        /// この組み合わせの種類を取得します。
        /// </summary>
        /// <value>FTP側の情報。</value>
        public override j.EntryType Type { get { return j.EntryType.Remote; } }

        /// <summary>
        /// 隠しファイルかどうかを取得します。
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
		/// <value>パス情報によって変更される。<see cref="FileInfo">FileInfo</see>の場合、
		/// <see cref="FileInfo">FileInfo</see>.Directory.FullName,
		/// <see cref="DirectoryInfo">DirectoryInfo</see>の場合、
		/// <see cref="DirectoryInfo">DirectoryInfo</see>.Parent.FullName.</value>
        public override string RemoteParentPath
        {
            get
            {
                // Files report the containing directory and directories report their parent; any
                // FileSystemInfo that is neither type would fail the DirectoryInfo cast.
                if (ftpFsi is FileInfo)
					return ((FileInfo)ftpFsi).Directory.FullName;
				else
					return ((DirectoryInfo)ftpFsi).Parent.FullName;
            }
        }

        /// <summary>
        /// ローカル側の親ディレクトリのパスを取得します。
        /// </summary>
        /// <value><c>null</c>.</value>
        public override string LocalParentPath { get { return null; } }

        /// <summary>
        /// 属性変更対象のパス情報を取得します。
        /// </summary>
        /// <value>パス情報によって変更される。<see cref="FileInfo">FileInfo</see>の場合、
		/// <see cref="FileInfo">FileInfo</see>オブジェクト、
		/// <see cref="DirectoryInfo">DirectoryInfo</see>の場合、
		/// <see cref="DirectoryInfo">DirectoryInfo</see>オブジェクト。</value>
        public override FileSystemInfo RemoteItem { get { return ftpFsi; } }

        /// <summary>
        /// ローカル側のパス情報を取得します。
        /// </summary>
        /// <value><c>null</c>.</value>
        public override System.IO.FileSystemInfo LocalItem { get { return null; } }

        /// <summary>
        /// ファイルの名称を取得します。
        /// </summary>
        /// <value>パス情報の名前。</value>
        public override string Name { get { return this.ftpFsi.Name; } }

        /// <summary>
        /// ターゲットの種類を取得します。
        /// </summary>
		/// <value>パス情報によって変更される。<see cref="FileInfo">FileInfo</see>の場合、
		/// ファイル、<see cref="DirectoryInfo">DirectoryInfo</see>の場合、
		/// ディレクトリ。</value>
        public override EntryKind Kind
        {
            get
            {
				// Anything that is not a FileInfo is reported as a directory.
				if (ftpFsi is FileInfo)
					return EntryKind.File;
				else
					return EntryKind.Directory;
            }
        }

        /// <summary>
        /// 処理後の状態を取得します。
        /// </summary>
        /// <value>属性変更済み。</value>
        public override EntryState State { get { return EntryState.PermissionChanged; } }

        /// <summary>
        /// 空の場合に残すかどうかを取得します。
        /// </summary>
        /// <value><c>false</c>.</value>
        public override bool KeepWhenEmpty { get { return false; } }

        ////////////////////////////////////////////////////////////////

        /// <summary>
        /// FTP上のパス情報の属性を変更します。
        /// </summary>
        /// <param name="client">FTPクライアント。</param>
        protected override void LoadChildren(FtpClient client)
        {
            // Recreates the item with the same concrete type on the current client, so the
            // permission change is sent over this connection.
            if (ftpFsi.FtpClient != client)
            {
                if (ftpFsi is FileInfo)
                    ftpFsi = new FileInfo(client, ftpFsi.FullName);
                else
                    ftpFsi = new DirectoryInfo(client, ftpFsi.FullName);
            }

            // Assigning Permission applies the change on the server; the message below includes
            // the permission code that was set.
            ftpFsi.Permission = ftpPermission;

            informationString = "属性を変更しました。[" + ftpPermission.PermissionCode + "]";
        }
    }
}
