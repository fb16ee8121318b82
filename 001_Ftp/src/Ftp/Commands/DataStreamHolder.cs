using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	internal partial class DataStreamHolder : FtpCommand
	{
		/// <summary>
		/// Stores the connection and entry and starts with an empty MemoryStream buffer.
		/// </summary>
		public DataStreamHolder(FtpConnection connection, d.FileEntry entry) : base()
		{
			this.connection = connection;
			buffer = new System.IO.MemoryStream();
			this.entry = entry;
		}
	}
}
