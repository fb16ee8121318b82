/*
 * Two listing entries built on ho: FtpDirectoryEntry reads the immediate subdirectories and files
 * of a remote path, while FtpPathEntry only holds a path. Both always report IsValid as true, pass
 * retry and a fixed 10000 to the base constructor, and do nothing in Unload.
 */
using MELVALOR.Net;
using MELVALOR.IO;
using d;
using c;

namespace FtpListing
{
	public partial class FtpDirectoryEntry : ho
	{
		public string Path
		{
			get
			{
				return this.cfz;
			}
		}
		
		public DirectoryInfo[] Directories
		{
			get
			{
				return this.cga;
			}
		}
		
		public FileInfo[] Files
		{
			get
			{
				return this.cgb;
			}
		}
		
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override jf Kind
		{
			get
			{
				return jf.cjx;
			}
		}
		
		
		public FtpDirectoryEntry(string path, int retry, int interval) : base(retry, 10000)
		{
			this.cfz = path;
		}
		
		
		protected override void LoadEntries(FtpClient ftpClt)
		{
			// 指定パスの直下にあるディレクトリ／ファイルを取得
			DirectoryInfo dirInfo = new DirectoryInfo(ftpClt, this.cfz);
			
			// Directories and Files are assigned only here, from a DirectoryInfo bound to the
			// client passed in, so they reflect the listing at the last load.
			this.cga = dirInfo.GetDirectories();
			this.cgb = dirInfo.GetFiles();
		}
		
		public override void Unload()
		{
			// なにもしない
		}
	}
	
	public partial class FtpPathEntry : ho
	{
		public string Path
		{
			get
			{
				return this.cgd;
			}
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override jf Kind
		{
			get
			{
				return jf.cjz;
			}
		}
		
		public FtpPathEntry(string path, int retry, int interval) : base(retry, 10000)
		{
			this.cgd = path;
		}
		
		public override void Unload()
		{
			// なにもしない
		}
	}
}
