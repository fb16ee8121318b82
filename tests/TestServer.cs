using System;

namespace Tests
{
	/// <summary>
	/// Where the project's vsftpd listens (scripts/ftp-server.sh, started by scripts/test.sh).
	/// </summary>
	internal static class TestServer
	{
		public static string Host { get { return "127.0.0.1"; } }
		public static int Port { get { return Get("FTP_PORT", 2121); } }
		public static int ImplicitTlsPort { get { return Get("FTP_TLS_PORT", 2990); } }
		/// <summary>A server that takes data at 150 kB a second and at most 4 connections from one address.</summary>
		public static int SlowPort { get { return Get("FTP_SLOW_PORT", 2221); } }
		public static string User { get { return Environment.GetEnvironmentVariable("FTP_USER") ?? "ftptest"; } }
		public static string Password { get { return Environment.GetEnvironmentVariable("FTP_PASS") ?? "ftptest"; } }
		/// <summary>The server's root folder on this machine ("/" on the server).</summary>
		public static string Root { get { return Environment.GetEnvironmentVariable("FTP_ROOT"); } }

		private static int Get(string name, int value)
		{
			string text = Environment.GetEnvironmentVariable(name);
			return text == null ? value : int.Parse(text);
		}
	}
}
