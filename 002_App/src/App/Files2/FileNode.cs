/*
 * An abstract base for one item of a transfer job: a directory, file or link with its remote and
 * local file information, status, size and flags, all supplied by subclasses. Each node also
 * carries an overwrite checker and an array of child nodes.
 */
namespace App.Files2 {
  internal abstract class FileNode : App.Tasks.TransferJob {
    public delegate void PathEventHandler(object sender, PathEventArgs e);
    /// <summary>
    /// Carries the one path that a PathEventHandler reports.
    /// </summary>
    public class PathEventArgs {
      public readonly string Path;
      public PathEventArgs(string arg_path) {
        this.Path = arg_path;
      }
    }
    private PathEventHandler change_event;

    protected Sync.OverwriteChecker Checker;
    // 実行した後に続けて処理する項目 (the store queues them after this node has run)
    protected internal FileNode[] Children;
    private int m_index;

    // 処理の結果の説明
    protected internal string Prefix = string.Empty;
    /// <summary>
    /// この項目を転送する接続モード。Default ならサイトの設定に従う。
    /// </summary>
    public MELVALOR.Net.ConnectionModes ConnectionSetting = MELVALOR.Net.ConnectionModes.Default;
    public enum ItemKind {
      Directory, File, Link
    }
    public abstract ItemKind Kind {
      get;
    }

    /// <summary>
    /// Both Status and Access use these values.
    /// </summary>
    public enum ItemStatus {
      Existing, Listed, Loaded, Created, Downloaded, Uploaded, Copied, Completed, Removed, PermissionChanged
    }
    public abstract ItemStatus Status {
      get;
    }
    public abstract ItemStatus Access {
      get;
    }
    public abstract string Name {
      get;
    }
    public abstract string FullPath {
      get;
    }
    public abstract string DisplayName {
      get;
    }

    public abstract MELVALOR.IO.FileSystemInfo RemoteInfo {
      get;
    }
    public abstract System.IO.FileSystemInfo LocalInfo {
      get;
    }
    public abstract string Description {
      get;
    }
    public abstract bool IsDirectory {
      get;
    }
    public abstract bool IsReadOnly {
      get;
    }
    public abstract long Size {
      get;
    }
    public abstract bool IsHidden {
      get;
    }
    /// <summary>
    /// Children starts as an empty array rather than null, so it can be enumerated before any child
    /// is added.
    /// </summary>
    public FileNode(Sync.OverwriteChecker checker) : base(3, 0) {
      this.Checker = checker;
      this.Children = new FileNode[0];
      this.m_index = 0;
    }
  }
}
