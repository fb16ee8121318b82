/*
 * Supplies version details for the splash screen's app info, appending a beta revision suffix to
 * the designer-set version.
 */
using System;
using System.Drawing;

namespace App.Config
{
	/// <summary>
	/// このアプリケーションのバージョン情報です。
	/// </summary>
	public class AppInfo : App.Splash.IAppInfo
	{
		private static int Revision;

		public AppInfo()
		{
			// Must run first so Version holds its base value before the suffix is appended.
			InitializeComponent();

			// リビジョンがあれば付け加える。
			if( Revision != 0 )
			{
				// For example, Revision 3 turns "1.7.0" into "1.7.0 β3".
				Version = this.Version + " β" + Revision.ToString();
			}

		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppInfo));
			this.ImageIcon = ((System.Drawing.Image)(resources.GetObject("$this.AppIconImage")));
			CopyrightYear = 2015;
			HomePageUrl = "http://homepage.example/";
			this.Name = "Version";
			Version = "1.7.0";
		}
		#endregion

	}
}
