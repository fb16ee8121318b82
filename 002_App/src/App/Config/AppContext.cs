/*
 * Builds the process-wide configuration once, in a static constructor that runs the first time the
 * class is used. It records the program's folder with a trailing separator and opens window.ini
 * and config.ini beside the executable. Each store gets its own handler provider, and the settings
 * object is then read through the config store. It also keeps the help file path and the current
 * directory.
 */
using System;
using System.IO;
using System.Reflection;

using App.Binding;

namespace App.Config
{
	internal class AppContext
	{
		#region オブジェクト
		public static readonly SettingsBinder WindowStateStore;
		public static readonly SettingsBinder ConfigFileStore;
		public static readonly AppSettings Settings;
		public static readonly string AppDirectory;
		public static readonly string HelpFilePath;
		public static readonly string WorkingDirectory;
		#endregion

		#region コンストラクタ。
		static AppContext()
		{
			FileInfo executionFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
			AppDirectory = executionFile.Directory.FullName + AppConstants.SystemSeparator;

			WindowStateStore = new IniFile(AppDirectory + "window.ini");
			WindowStateStore.RegisterHandler<ListViewHandlerProvider>();

			ConfigFileStore = new IniFile(AppDirectory + "config.ini");
			ConfigFileStore.RegisterHandler<DefaultHandlerProvider>();

			// ConfigFileStore must already be assigned and have its handlers registered at this
			// point, because AppSettings is built on that store.
			Settings = new AppSettings(ConfigFileStore);

			HelpFilePath = Path.ChangeExtension(executionFile.FullName, ".chm");
			// Captured once, so changing the current directory later does not move relative local
			// folders, which FtpSiteSettings.LocalFolder resolves against this value.
			WorkingDirectory = Directory.GetCurrentDirectory();

		}
		#endregion
	}
}
