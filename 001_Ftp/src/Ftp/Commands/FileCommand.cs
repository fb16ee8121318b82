/*
 * Resolves a file name for an entry through a FileStore. The grouped child commands run only when
 * store.ot returns null; after base.dn succeeds, the subclass's GetStoredFileName is passed to
 * mode.jo and store.fi, and then store.ot is asked again.
 */
using MELVALOR.Net;

namespace Ftp.Commands
{
	internal abstract partial class FileCommand : CommandGroup
	{
		public string FileName { get{return fileName;} }

		public FileCommand(d.FileEntry entry, FileStore store, DataConnectionMode mode) : base()
		{
			this.entry = entry;
			this.store = store;
			this.mode = mode;
		}

		protected override bool Execute()
		{
			fileName = store.ot(entry);
			if(fileName != null) return true;

			if(!base.dn()) return false;

			mode.jo(GetStoredFileName());
			store.fi(GetStoredFileName(), entry);
			fileName = store.ot(entry);
			return fileName != null;
		}
	}
}
