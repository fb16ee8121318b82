namespace Ftp.Commands.Transfers
{
	internal partial class NamedDataStream : Command
	{
		public NamedDataStream
			(FtpConnection connection, string name, d.FileEntry entry) : base()
		{
			fx = connection;
			fy = new System.IO.MemoryStream();
			fw = entry;
			fz = name;
		}
	}
}
