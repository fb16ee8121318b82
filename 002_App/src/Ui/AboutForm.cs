using System;

namespace Ui
{
	/// <summary>
	/// バージョン情報を表します。
	/// </summary>
	public class AboutForm : l.AboutFormBase
	{
		/// <summary>
		/// バージョン、アイコンを適用したバージョン情報を初期化します。
		/// </summary>
		public AboutForm()
		{
			InitializeVersion();
		}
		/// <summary>
		/// バージョンを初期化します。
		/// </summary>
		private void InitializeVersion()
		{
			// The icon is read from this form's own resources under the designer key, so the key
			// must match the resource file.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			AppIcon = ((System.Drawing.Image)(resources.GetObject("$this.AppIconImage")));
			CopyrightYear = 2006;
			HomePageUrl = "http://homepage.example";
			this.Name = "Version";
			VersionText = "1.4.0";
		}
	}
}
