/*
 * Builds a FileCommand whose children are the connection and a NamedDataStream, and reads the
 * stored file name from that stream's mo. With appendSuffix, "R" is appended to the name, so "x"
 * becomes "xR".
 */
using MELVALOR.Net;
using Ftp.Commands.Transfers;

namespace Ftp.Commands
{
	internal partial class SuffixedFileCommand : FileCommand
	{
		public SuffixedFileCommand
			(FtpConnection connection, string name, bool appendSuffix, d.FileEntry entry, FileStore store, DataConnectionMode mode) :

			base(entry, store, mode)
		{
			FtpConnection conn = connection;

			if(appendSuffix) namedStream = new
				NamedDataStream(conn, name + "R", entry);
			else namedStream = new
				NamedDataStream(conn, name, entry);

			AddCommand(conn);
			AddCommand(namedStream);
		}

		protected override string GetStoredFileName()
			{return namedStream.mo;}
	}
}
