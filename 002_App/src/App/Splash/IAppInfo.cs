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

		/// <summary>
		/// アプリケーションのアイコンを設定します。
		/// </summary>
		public Image ImageIcon
		{
			get { return _Icon.Image; }
			set { _Icon.Image = value; }
		}

		/// <summary>
		/// 著作権の年を設定します。
		/// </summary>
		public int CopyrightYear
		{
			get { return copyrightYear; }
			set
			{
				copyrightYear = value;
				_Copyright.Text = "Copyright (C) " + value.ToString();
			}
		}

		/// <summary>
		/// ホームページのURLを設定します。
		/// </summary>
		public string HomePageUrl
		{
			get { return _URL.Text; }
			set { _URL.Text = value; }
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

		private int copyrightYear;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public IAppInfo()
		{
			InitializeComponent();
			originalSize = this.Size;
			this._AppName.Text = Application.ProductName;

			System.Diagnostics.FileVersionInfo fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo( System.Reflection.Assembly.GetExecutingAssembly().Location);
			// Shows major, minor and build numbers only, as in "Build  1.2.3". The revision part
			// of the file version is left out.
			this._Build.Text = "Build  " + fileVersion.FileMajorPart + "." + fileVersion.FileMinorPart + "." + fileVersion.FileBuildPart;
			this._Revision.Text = "Release";
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this._Icon = new System.Windows.Forms.PictureBox();
			this._AppName = new System.Windows.Forms.Label();
			this._Manufacturer = new System.Windows.Forms.Label();
			this._Build = new System.Windows.Forms.Label();
			this._Revision = new System.Windows.Forms.Label();
			this._Copyright = new System.Windows.Forms.Label();
			this._URL = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// _Icon
			// 
			this._Icon.Location = new System.Drawing.Point(16, 16);
			this._Icon.Name = "_Icon";
			this._Icon.Size = new System.Drawing.Size(32, 32);
			this._Icon.TabStop = false;
			// 
			// _AppName
			// 
			this._AppName.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
			this._AppName.Location = new System.Drawing.Point(64, 12);
			this._AppName.Name = "_AppName";
			this._AppName.Size = new System.Drawing.Size(264, 22);
			// 
			// _Manufacturer
			// 
			this._Manufacturer.Location = new System.Drawing.Point(64, 38);
			this._Manufacturer.Name = "_Manufacturer";
			this._Manufacturer.Size = new System.Drawing.Size(264, 16);
			// 
			// _Build
			// 
			this._Build.Location = new System.Drawing.Point(64, 56);
			this._Build.Name = "_Build";
			this._Build.Size = new System.Drawing.Size(264, 16);
			// 
			// _Revision
			// 
			this._Revision.Location = new System.Drawing.Point(64, 74);
			this._Revision.Name = "_Revision";
			this._Revision.Size = new System.Drawing.Size(264, 16);
			// 
			// _Copyright
			// 
			this._Copyright.Location = new System.Drawing.Point(64, 92);
			this._Copyright.Name = "_Copyright";
			this._Copyright.Size = new System.Drawing.Size(264, 16);
			// 
			// _URL
			// 
			this._URL.Location = new System.Drawing.Point(64, 110);
			this._URL.Name = "_URL";
			this._URL.Size = new System.Drawing.Size(264, 16);
			this._URL.TabStop = true;
			this._URL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnUrlClicked);
			// 
			// IAppInfo
			// 
			this.Controls.Add(this._Icon);
			this.Controls.Add(this._AppName);
			this.Controls.Add(this._Manufacturer);
			this.Controls.Add(this._Build);
			this.Controls.Add(this._Revision);
			this.Controls.Add(this._Copyright);
			this.Controls.Add(this._URL);
			this.Name = "IAppInfo";
			this.Size = new System.Drawing.Size(340, 132);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// ホームページを開きます。
		/// </summary>
		private void OnUrlClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Whatever text HomePageUrl holds is what gets opened.
			Stubs.ShellOpen.Start(HomePageUrl);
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
