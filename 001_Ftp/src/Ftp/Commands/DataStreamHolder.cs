namespace Ftp.Commands
{
	internal partial class DataStreamHolder : Command
	{
		/// <summary>
		/// Each holder buffers its data in its own new memory stream.
		/// </summary>
		public DataStreamHolder(FtpConnection connection, d.FileEntry entry) : base()
		{
			fc = connection;
			fd = new System.IO.MemoryStream();
			fb = entry;
		}
	}
}
