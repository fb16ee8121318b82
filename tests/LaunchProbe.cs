using System;
using Sessions;

namespace Tests
{
	/// <summary>
	/// LaunchOptions reads the process's own command line, so the tests run this assembly as a program
	/// with the arguments to parse; it prints what LaunchOptions made of them.
	/// </summary>
	internal static class LaunchProbe
	{
		private static int Main()
		{
			LaunchOptions o = new LaunchOptions();
			Console.WriteLine(string.Join("\n", new object[] { o.HasError, o.Direction, o.DisplayMode, o.SilentMode,
				o.RetryEnabled, o.RetryCount, o.RetryDelay.TotalSeconds, o.ProgramPath, o.LogFile == null ? "" : o.LogFile.FullName }));
			return 0;
		}
	}
}
