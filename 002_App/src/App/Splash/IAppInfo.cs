using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace App.Splash
{
	/// <summary>
	/// バージョン情報を表示します。
	/// </summary>
	public partial class IAppInfo : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 値を設定ます。
		/// </summary>
		public string Version
		{
			get
			{
				// 社名ではなく版情報として使ってしまっているため、頭にバージョンが付加されている。
				// これを除去する
				return _Manufacturer.Text.Substring(9);
			}
			set
			{
				_Manufacturer.Text = "Version  " + value;
			}
		}

		// 画面がロードされた時点の大きさを保存しておきます
		private System.Drawing.Size originalSize;
		private System.Windows.Forms.Label _Manufacturer;
		private System.Windows.Forms.Label _AppName;
		private System.Windows.Forms.Label _Copyright;
		private System.Windows.Forms.LinkLabel _URL;
		private System.Windows.Forms.Label _Revision;
		private System.Windows.Forms.Label _Build;
		private System.Windows.Forms.PictureBox _Icon;
		private System.ComponentModel.Container components = null;

		private int c_CopyLight;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public IAppInfo()
		{
			InitializeComponent();
			originalSize = this.Size;
			this._AppName.Text = Application.ProductName;

			System.Diagnostics.FileVersionInfo fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo( System.Reflection.Assembly.GetExecutingAssembly().Location);
			this._Build.Text = "Build  " + fileVersion.FileMajorPart + "." + fileVersion.FileMinorPart + "." + fileVersion.FileBuildPart;
			this._Revision.Text = "Release";
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
