using MELVALOR.Net;

namespace Ftp.Commands
{
	internal abstract partial class FileCommand : CommandGroup
	{
		public string FileName { get{return fp;} }

		public FileCommand(d.FileEntry entry, FileStore store, DataConnectionMode mode) : base()
		{
			fn = entry;
			fo = store;
			fq = mode;
		}

		protected override bool __n32ebb1abcc1c601ceb9c4e3c()
		{
			// The local store is checked first, so a cached file is never downloaded again.
			fp = fo.ot(fn);
			if(fp != null) return true;

			if(!base.dn()) return false;

			// After the child commands succeed, the stored file name is handed to the mode and to
			// the store before it is looked up again.
			fq.jo(GetStoredFileName());
			fo.fi(GetStoredFileName(), fn);
			fp = fo.ot(fn);
			return fp != null;
		}
	}
}
