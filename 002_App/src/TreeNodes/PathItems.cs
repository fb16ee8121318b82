/*
 * Two header items that set their DisplayText from the FtpSiteSettings they are given. PathItem
 * shows the server and the remote folder, TitleItem shows the local folder's full path, and both
 * show an empty string for null.
 */
using App.Encoding;

namespace TreeNodes {
	/// <summary>
	/// サーバーのパスを表示する項目です。
	/// </summary>
	internal class PathItem : DisplayItem {
		private FtpSiteSettings settings;

		public FtpSiteSettings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = value;
				if (this.settings == null)
				{
					this.DisplayText = string.Empty;
					return;
				}
				// Port 21 is left out of the text: address A, port 2121 and folder /pub give
				// "[A:2121] /pub", while port 21 gives "[A] /pub".
				if (this.settings.ServerPort == 21)
				{
					this.DisplayText = "[" + this.settings.ServerAddress + "] " + this.settings.RemoteFolder;
					return;
				}
				this.DisplayText = string.Concat(new string[] {
					"[",
					this.settings.ServerAddress,
					":",
					this.settings.ServerPort.ToString(),
					"] ",
					this.settings.RemoteFolder
				});
			}
		}
	}

	/// <summary>
	/// ローカルのフォルダを表示する項目です。
	/// </summary>
	internal class TitleItem : DisplayItem {
		private FtpSiteSettings settings;

		public FtpSiteSettings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = value;
				if (this.settings == null)
				{
					this.DisplayText = string.Empty;
					return;
				}
				this.DisplayText = this.settings.LocalFolderFullPath;
			}
		}
	}
}
