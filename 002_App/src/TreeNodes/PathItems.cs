using App.Encoding;

namespace TreeNodes {
	/// <summary>
	/// サーバーのパスを表示する項目です。
	/// </summary>
	internal class PathItem : DisplayItem {
		private FtpSiteSettings pathNode;

		public FtpSiteSettings PathNode
		{
			get
			{
				return this.pathNode;
			}
			set
			{
				this.pathNode = value;
				if (this.pathNode == null)
				{
					this.DisplayText = string.Empty;
					return;
				}
				// The port is left out of the text only for port 21; for example, port 2121 gives
				// "[host:2121] /dir".
				if (this.pathNode.ServerPort == 21)
				{
					this.DisplayText = "[" + this.pathNode.ServerAddress + "] " + this.pathNode.RemoteFolder;
					return;
				}
				this.DisplayText = string.Concat(new string[] {
					"[",
					this.pathNode.ServerAddress,
					":",
					this.pathNode.ServerPort.ToString(),
					"] ",
					this.pathNode.RemoteFolder
				});
			}
		}
	}

	/// <summary>
	/// ローカルのフォルダを表示する項目です。
	/// </summary>
	internal class TitleItem : DisplayItem {
		private FtpSiteSettings titleNode;

		public FtpSiteSettings TitleNode
		{
			get
			{
				return this.titleNode;
			}
			set
			{
				this.titleNode = value;
				if (this.titleNode == null)
				{
					this.DisplayText = string.Empty;
					return;
				}
				this.DisplayText = this.titleNode.LocalFolderFullPath;
			}
		}
	}
}
