/*
 * Starts the program. With no arguments it builds the main window behind a splash form and runs
 * it. With arguments it handles the command line, sets up quiet mode and an optional log, loads
 * the site settings, and runs a TransferSession. The exit code is 0 on success and 1 on a
 * command-line error or a failed transfer.
 */
using System;
using System.Windows.Forms;
using App.Config;
using App.Encoding;
using App.Resources;
using App.Session;
using App.Splash;
using Launcher;
using Sessions;
using Sync;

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
			// A null options value means there were no arguments, and this null chooses the window
			// path below.
			LaunchOptions options = args.Length == 0 ? null : new LaunchOptions();
			// コンソール表示では画面を使わない
			if (options == null || options.HasError || options.DisplayMode != LaunchOptions.DisplayMode2.Console)
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
			}

			if (options == null)
			{
				SplashForm splash = new SplashForm(new AppInfo());
				splash.Show();
				splash.ShowMessage("config.ini");
				Application.DoEvents();
				// Settings are read while the splash still shows, before MainForm is built.
				AppSettings settings = App.Config.AppContext.Settings;
				MainForm form = new MainForm();
				splash.Close();
				Application.Run(form);
				return 0;
			}

			if (options.HasError)
			{
				MessageDialogs.ShowCommandLineError();
				return 1;
			}
			// The dialog mode and the log are set before the transfer starts, so every message
			// from the run follows these options.
			MessageDialogs.QuietMode = options.SilentMode;
			if (options.LogFile != null)
			{
				MessageDialogs.StatusLog = new LogWriter(options.LogFile);
			}
			FtpSiteSettings site = new FtpSiteSettings();
			site.Load(options.ProgramPath);
			SyncSession session = new SyncSession();
			session.Settings = site;
			// The bool from Run is mapped to the exit code, with true giving 0.
			return new TransferSession(session, options).Run() ? 0 : 1;
		}
	}
}
