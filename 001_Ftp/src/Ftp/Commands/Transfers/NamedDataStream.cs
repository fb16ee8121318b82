/*
 * Stores the connection, entry and name, and starts with an empty MemoryStream buffer.
 */
using MELVALOR.Net.Command;

namespace Ftp.Commands.Transfers
{
	internal partial class NamedDataStream : FtpCommand
	{
		public NamedDataStream
			(FtpConnection connection, string name, d.FileEntry entry) : base()
		{
			this.connection = connection;
			buffer = new System.IO.MemoryStream();
			this.entry = entry;
			this.name = name;
		}
	}
}
