/*
 * Builds a FileCommand whose children are the connection, followed by a DataStreamHolder for the
 * same entry. The stored file name is read from the holder's ml.
 */
using MELVALOR.Net;

namespace Ftp.Commands
{
	internal partial class StreamedFileCommand : FileCommand
	{
		public StreamedFileCommand(FtpConnection connection, d.FileEntry entry, FileStore store, DataConnectionMode mode) : base(entry, store, mode)
		{
			FtpConnection conn = connection;
			dataStream = new
				DataStreamHolder(conn, entry);
			AddCommand(conn);
			AddCommand(this.dataStream);
		}

		protected override string GetStoredFileName() { return this.dataStream.ml; }
	}
}
