using System;
using System.Windows.Forms;
using App.Config;
using App.Resources;
using App.Splash;
using Sessions;

namespace App
{
	/// <summary>
	/// 起動処理。引数なしでメインウィンドウ、"up|down ファイル.mmd [オプション]" で一括転送を行う。
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if (args.Length == 0)
			{
				SplashForm splash = new SplashForm(new AppInfo());
				splash.Show();
				splash.ShowMessage("config.ini");
				AppSettings settings = App.Config.AppContext.Sites;
				MainForm form = new MainForm();
				splash.Close();
				Application.Run(form);
				return 0;
			}

			LaunchOptions options = new LaunchOptions();
			if (options.HasError)
			{
				MessageDialogs.ShowCommandLineError();
				return 1;
			}
			return 1;
		}
	}
}
