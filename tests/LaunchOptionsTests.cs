using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class LaunchOptionsTests : IDisposable
	{
		private readonly string programDir = AppDomain.CurrentDomain.BaseDirectory;
		private readonly string account;

		public LaunchOptionsTests()
		{
			// The GUID in the name keeps runs from colliding over the same file.
			account = "launch-" + Guid.NewGuid().ToString("N") + ".mmd";
			File.WriteAllText(Path.Combine(programDir, account), "[Config]\r\n");
		}

		public void Dispose()
		{
			File.Delete(Path.Combine(programDir, account));
		}

		/// <summary>Runs LaunchProbe with the arguments in a work folder; gives its printed lines.</summary>
		private string[] Parse(string args, string workDir = null)
		{
			// The program path is quoted so spaces in it survive, while the arguments are appended
			// unchanged.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(programDir, "Tests.exe") + "\" " + args);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			// The default is the temp folder, so a bare account name can only be found beside the
			// program.
			start.WorkingDirectory = workDir ?? Path.GetTempPath();
			using (Process p = Process.Start(start))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				// TrimEnd drops the final newline so that no empty line follows. Splitting on '\n'
				// alone assumes line ends without '\r'.
				return output.TrimEnd().Split('\n');
			}
		}

		[Fact]
		public void DirectionWordsAndDefaults()
		{
			string[] down = Parse("DOWN " + account);
			// Defaults are no error, TaskTry display, the two flags off, and retry values 0 and
			// 10.
			Assert.Equal(new[] { "False", "Down", "TaskTry", "False", "False", "0", "10" }, down.Take(7));
			Assert.Equal(Path.Combine(programDir, account), down[7]);
			Assert.Equal("Down", Parse("d " + account)[1]);
			Assert.Equal("Up", Parse("u " + account)[1]);
			// a word that is no direction is taken as up, without an error
			Assert.Equal(new[] { "False", "Up" }, Parse("sideways " + account).Take(2));
		}

		[Fact]
		public void AccountFileIsResolvedBesideTheProgram()
		{
			string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			File.WriteAllText(Path.Combine(work, "only-here.mmd"), "");
			// A file present only in the work folder is not found, since names resolve beside the
			// program, so this reports an error. A missing account name also reports one, while a
			// quoted full path is accepted.
			Assert.Equal("True", Parse("up only-here.mmd", work)[0]);
			Assert.Equal("True", Parse("up")[0]);
			Assert.Equal("False", Parse("up \"" + Path.Combine(programDir, account) + "\"")[0]);
		}

		[Fact]
		public void OptionsAndTheLastDisplayModeWins()
		{
			string[] o = Parse("up " + account + " -w -S -c -q -r 3:15");
			// -r 3:15 fills the retry fields, and among the display modes the one given last wins.
			Assert.Equal(new[] { "False", "Up", "Console", "True", "True", "3", "15" }, o.Take(7));
			Assert.Equal("Window", Parse("up " + account + " -console -window")[2]);
		}

		[Theory]
		[InlineData("-r")]
		[InlineData("-r 3")]
		[InlineData("-r 3:15:2")]
		[InlineData("-retry x:15")]
		[InlineData("-l")]
		public void RetryAndLogErrors(string option)
		{
			Assert.Equal("True", Parse("up " + account + " " + option)[0]);
		}

		[Fact]
		public void LogFileTakesTheDateInTheWorkFolder()
		{
			string work = Path.GetTempPath();
			string[] o = Parse("up " + account + " -l sync_*.log", work);
			// The * in the log name becomes today's date as yyyyMMdd, and the name is rooted in
			// the work folder.
			Assert.Equal(Path.Combine(work, "sync_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), o[8]);
		}
	}
}
