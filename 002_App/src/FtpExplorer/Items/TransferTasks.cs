/*
 * Builds and runs the per-item work of a transfer tree: mirroring a remote or local directory into
 * a local one, downloading or copying a single file, and uploading a single file. A directory
 * task's Run(FtpClient) makes sure its local target directory exists, then lists its children and
 * stores new child tasks in chh, with file tasks ahead of directory tasks, so the tree grows one
 * level per run. File tasks set their Size, get a transfer type, a connection mode and an optional
 * text encoding through chg, do the transfer and leave a result message in chf. The parameterless
 * Run() deletes the target file on the download and upload file tasks and does nothing on the
 * others.
 */
using System;
using System.Collections;
using c;
using MELVALOR.IO;
using MELVALOR.Net;
using v;

namespace FtpExplorer.Items
{
	public partial class DownloadDirectoryTask : FileSystemItem
	{
		public override jf Kind
		{
			get
			{
				return jf.cjy;
			}
		}
		
		public override bool IsUploadKind
		{
			get
			{
				return false;
			}
		}
		
		public override bool IsDownloadKind
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Directory tasks carry no byte count of their own; only the file tasks below report a
		/// Size, and only after Run(FtpClient) has filled it.
		/// </summary>
		public override long Size
		{
			get
			{
				return 0L;
			}
		}
		
		public override string FullPath
		{
			get
			{
				return this.chv.FullName;
			}
		}
		
		
		/// <summary>
		/// dirInfo is the remote directory to mirror and localDirInfo the local directory it maps
		/// to; verify goes to the base constructor, and every child task built later is given
		/// this.chg.
		/// </summary>
		public DownloadDirectoryTask(DirectoryInfo dirInfo, System.IO.DirectoryInfo localDirInfo, ix verify) : base(verify)
		{
			this.chv = dirInfo;
			this.chw = localDirInfo;
		}
		
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override string ParentPath
		{
			get
			{
				return this.chg.ezc.tq(this.chv.Parent);
			}
		}

		public override string LocalParentPath
		{
			get
			{
				// A local root such as C:\ has no Parent, so an empty string is returned instead
				// of a null dereference.
				if(this.chw.Parent == null)
				{
					return String.Empty;
				}
				return this.chw.Parent.FullName;
			}
		}

		public override FileSystemInfo FtpEntry
		{
			get
			{
				return this.chv;
			}
		}

		public override System.IO.FileSystemInfo LocalEntry
		{
			get
			{
				return this.chw;
			}
		}

		public override string Name
		{
			get
			{
				return this.chv.Name;
			}
		}
		
		public override hx ItemType
		{
			get
			{
				return hx.cijc;
			}
		}
		
		public override hy Status
		{
			get
			{
				return this.chx;
			}
		}

		public override hy InitialStatus
		{
			get
			{
				return hy.cijg;
			}
		}
		
		public override bool ShouldProcess
		{
			get
			{
				// Uses the same chg.cjv check on the remote directory that CreateDirectoryItems
				// applies to each child directory.
				return this.chg.cjv(this.chv);
			}
		}
		
		protected override void Run(FtpClient ftpClt)
		{
			// When the stored entry belongs to a different FtpClient, it is rebuilt on ftpClt
			// under the same full name so the listings below go over the connection running this
			// task.
			if(this.chv.FtpClient != ftpClt)
			{
				this.chv = new DirectoryInfo(
					ftpClt, this.chv.FullName);
			}
			
			// An existing local directory gives status cijl; otherwise the directory is created
			// and the status becomes cijg, each with its own message in chf.
			if(this.chw.Exists)
			{
				this.chx = hy.cijl;
				
				this.chf = "ディレクトリ情報を読み出しました。";
			}
			else
			{
				this.chw.Create();
				// Refresh reloads the cached state of chw so later reads such as Exists see the
				// directory just created.
				this.chw.Refresh();
				
				this.chx = hy.cijg;
				
				this.chf = "ディレクトリを作成しました。";
			}
			
			// CreateFileItems is called first, so chh holds every file task of this level before
			// any subdirectory task.
			ArrayList list = new ArrayList();
			
			list.AddRange(this.CreateFileItems());
			list.AddRange(this.CreateDirectoryItems());
			
			this.chh = (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		/// <summary>
		/// Pairs remote subdirectories with local ones by exact, case-sensitive name. Each remote
		/// name removes its local match from arl before any filtering, so a skipped remote
		/// directory still hides its local namesake. For remote {a, b} and local {b, c}: b is
		/// removed, a and b become DownloadDirectoryTask items if they pass IsPlainName and
		/// chg.cjv, and c is left over as a local-only LocalDirectoryItem.
		/// </summary>
		private FileSystemItem[] CreateDirectoryItems()
		{
			ArrayList list = new ArrayList();
			
			ArrayList arl = new ArrayList();
			arl.AddRange(this.chw.GetDirectories());
			
			foreach(DirectoryInfo ri in this.chv.GetDirectories())
			{
				for(int j = 0; j < arl.Count; j++)
				{
					System.IO.DirectoryInfo lri =
						(System.IO.DirectoryInfo)arl[j];
					
					if(ri.Name.Equals(lri.Name))
					{
						arl.Remove(lri);
						break;
					}
				}
				
				// Names that are empty, "." or ".." or that hold a separator are skipped, which
				// keeps the appended path one level below chw.
				if(!IsPlainName(ri.Name))
				{
					continue;
				}
				
				if(!this.chg.cjv(ri))
				{
					continue;
				}
				
				// The child path is chw's full name, then l.gs.bzw, then the name, ending with a
				// backslash.
				string fp = this.chw.FullName +
					l.gs.bzw + ri.Name + @"\";
				
				System.IO.DirectoryInfo ldi = new System.IO.DirectoryInfo(fp);
				
				FileSystemItem di = new DownloadDirectoryTask(ri, ldi, this.chg);
				
				list.Add(di);
			}
			
			for (int i = 0; i < arl.Count; i++)
			{
				System.IO.DirectoryInfo lri =
					(System.IO.DirectoryInfo)arl[i];
				
				// With chg.ezc.se set, every local-only directory is skipped and none is listed.
				if(this.chg.ezc.se)
				{
					continue;
				}
				
				if(!this.chg.cjv(lri))
				{
					continue;
				}
				
				FileSystemItem di = new LocalDirectoryItem(lri, this.chg);
				
				list.Add(di);
			}
			
			return (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		/// <summary>
		/// Same pairing as CreateDirectoryItems, but a remote file with a local namesake must also
		/// pass chg.cjv(local, remote); on false it is not downloaded, yet the local file is still
		/// removed from arl and so is never listed as local-only. For remote {x.txt} and local
		/// {x.txt, y.txt}, x.txt gets a task only if that check passes, and y.txt becomes a
		/// LocalFileItem unless chg.ezc.se is set.
		/// </summary>
		private FileSystemItem[] CreateFileItems()
		{
			ArrayList list = new ArrayList();
			
			ArrayList arl = new ArrayList();
			arl.AddRange(this.chw.GetFiles());
			
			foreach(FileInfo ri in this.chv.GetFiles())
			{
				bool verifyOk = true;
				
				for(int j = 0; j < arl.Count; j++)
				{
					System.IO.FileInfo lfi =
						(System.IO.FileInfo)arl[j];
					
					if(ri.Name.Equals(lfi.Name))
					{
						verifyOk = this.chg.cjv(lfi, ri);
						
						arl.Remove(lfi);
						break;
					}
				}
				
				if(!verifyOk)
				{
					continue;
				}
				
				if(!IsPlainName(ri.Name))
				{
					continue;
				}
				
				if(!this.chg.cjv(ri))
				{
					continue;
				}
				
				string fp = this.chw.FullName + l.gs.bzw + ri.Name;
				System.IO.FileInfo fi = new System.IO.FileInfo(fp);
				
				// The remote CreationTime travels with the task and is written onto the local file
				// after download when chg.ezc.st is set.
				list.Add(new DownloadFileTask(ri, fi, ri.CreationTime, this.chg));
			}
			
			for (int i = 0; i < arl.Count; i++)
			{
				System.IO.FileInfo lri =
					(System.IO.FileInfo)arl[i];
				
				if(this.chg.ezc.se)
				{
					continue;
				}
				
				if(!this.chg.cjv(lri))
				{
					continue;
				}
				
				FileSystemItem di = new LocalFileItem(lri, this.chg);
				
				list.Add(di);
			}
			
			return (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		/// <summary>
		/// True only for a single path segment: "a.txt" passes, while "", ".", "..", "a/b" and,
		/// where ':' is the volume separator, "C:" fail.
		/// </summary>
		private static bool IsPlainName(string name)
		{
			return !String.IsNullOrEmpty(name) && name != "." && name != ".."
				&& name.IndexOfAny(new char[] {
					System.IO.Path.DirectorySeparatorChar,
					System.IO.Path.AltDirectorySeparatorChar,
					System.IO.Path.VolumeSeparatorChar }) < 0;
		}
		
		/// <summary>
		/// Leaves the local directory in place, whereas the file tasks' Run() delete their target.
		/// </summary>
		public override void Run()
		{
			// なにもしない
		}
	}
	
	
	public partial class LocalDirectoryTask : FileSystemItem
	{
		public override jf Kind
		{
			get
			{
				return jf.cjv;
			}
		}
		
		public override bool IsUploadKind
		{
			get
			{
				return false;
			}
		}
		
		public override bool IsDownloadKind
		{
			get
			{
				return false;
			}
		}
		
		public override long Size
		{
			get
			{
				return 0L;
			}
		}
		
		public override string FullPath
		{
			get
			{
				return this.chy.FullName;
			}
		}
		
		/// <summary>
		/// Copies one local tree into another: dirInfo is the source directory and localDirInfo the
		/// target. There is no remote side, so FtpEntry is null and ParentPath is empty.
		/// </summary>
		public LocalDirectoryTask(System.IO.DirectoryInfo dirInfo, System.IO.DirectoryInfo localDirInfo, ix verify) : base(verify)
		{
			this.chy = dirInfo;
			this.chz = localDirInfo;
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override string ParentPath
		{
			get
			{
				return String.Empty;
			}
		}

		public override string LocalParentPath
		{
			get
			{
				if(this.chz.Parent == null)
				{
					return String.Empty;
				}
				return this.chz.Parent.FullName;
			}
		}

		public override FileSystemInfo FtpEntry
		{
			get
			{
				return null;
			}
		}

		public override System.IO.FileSystemInfo LocalEntry
		{
			get
			{
				return this.chz;
			}
		}

		public override string Name
		{
			get
			{
				return this.chy.Name;
			}
		}
		
		public override hx ItemType
		{
			get
			{
				return hx.cijc;
			}
		}
		
		public override hy Status
		{
			get
			{
				return this.cia;
			}
		}

		public override hy InitialStatus
		{
			get
			{
				return hy.cijj;
			}
		}
		
		public override bool ShouldProcess
		{
			get
			{
				return false;
			}
		}
		
		protected override void Run(FtpClient ftpClt)
		{
			// Same create-or-read step as DownloadDirectoryTask, but a created directory gets
			// status cijj instead of cijg.
			if(this.chz.Exists)
			{
				this.cia = hy.cijl;
				
				this.chf = "ディレクトリ情報を読み出しました。";
			}
			else
			{
				this.chz.Create();
				this.chz.Refresh();
				
				this.cia = hy.cijj;
				
				this.chf = "ディレクトリを作成しました。";
			}
			
			ArrayList list = new ArrayList();
			
			list.AddRange(this.CreateFileItems());
			list.AddRange(this.CreateDirectoryItems());
			
			this.chh = (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		private FileSystemItem[] CreateDirectoryItems()
		{
			ArrayList list = new ArrayList();
			
			// Appends l.gs.bzw only when the full name does not already end with it, so a root
			// path does not get it twice.
			string s = this.chz.FullName;
			if(!s.EndsWith(l.gs.bzw.ToString()))
			{
				s += l.gs.bzw;
			}
			
			// Unlike the download task there is no pairing, name check or chg filter: every source
			// subdirectory becomes a LocalDirectoryTask aimed at the same name under the target.
			foreach(System.IO.DirectoryInfo ri in this.chy.GetDirectories())
			{
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(
					s + ri.Name);
				
				FileSystemItem item = new LocalDirectoryTask(ri, di, this.chg);
				
				list.Add(item);
			}
			
			return (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		private FileSystemItem[] CreateFileItems()
		{
			ArrayList list = new ArrayList();
			
			string s = this.chz.FullName;
			if(!s.EndsWith(l.gs.bzw.ToString()))
			{
				s += l.gs.bzw;
			}
			
			// Every source file becomes a CopyFileTask; existing target files are not looked at
			// here.
			foreach(System.IO.FileInfo ri in this.chy.GetFiles())
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(
					s + ri.Name);
				
				FileSystemItem item = new CopyFileTask(ri, fi, this.chg);
				
				list.Add(item);
			}
			
			return (FileSystemItem[])list.ToArray(typeof(FileSystemItem));
		}
		
		public override void Run()
		{
			// なにもしない
		}
	}
	
	public partial class DownloadFileTask : FileSystemItem
	{
		public override jf Kind
		{
			get
			{
				return jf.cjy;
			}
		}
		
		public override bool IsUploadKind
		{
			get
			{
				return false;
			}
		}
		
		public override bool IsDownloadKind
		{
			get
			{
				return true;
			}
		}
		
		public override long Size
		{
			get
			{
				return this.cie;
			}
		}
		
		public override string FullPath
		{
			get
			{
				return this.cif.FullName;
			}
		}
		
		/// <summary>
		/// ct is kept in cih and applied to the local file's three timestamps when chg.ezc.st is
		/// set.
		/// </summary>
		public DownloadFileTask(FileInfo fileInfo, System.IO.FileInfo localFileInfo, DateTime ct, ix verify) : base(verify)
		{
			this.cif = fileInfo;
			this.cig = localFileInfo;
			this.cih = ct;
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override string ParentPath
		{
			get
			{
				return this.chg.ezc.tq(this.cif.Directory);
			}
		}

		public override string LocalParentPath
		{
			get
			{
				return this.cig.Directory.FullName;
			}
		}

		public override FileSystemInfo FtpEntry
		{
			get
			{
				return this.cif;
			}
		}

		public override System.IO.FileSystemInfo LocalEntry
		{
			get
			{
				return this.cig;
			}
		}

		public override string Name
		{
			get
			{
				return this.cif.Name;
			}
		}
		
		public override hx ItemType
		{
			get
			{
				return hx.cjaa;
			}
		}
		
		public override hy InitialStatus
		{
			get
			{
				return hy.cijg;
			}
		}
		
		public override hy Status
		{
			get
			{
				return hy.cijg;
			}
		}
		
		public override bool ShouldProcess
		{
			get
			{
				return false;
			}
		}
		
		protected override void Run(FtpClient ftpClt)
		{
			if(this.cif.FtpClient != ftpClt)
			{
				this.cif = new FileInfo(
					ftpClt, this.cif.FullName);
			}
			
			// Size reads the remote length here, so it keeps its default value until this task has
			// run.
			this.cie = this.cif.Length;
			
			// Transfer type and connection mode are chosen per file by the chg.cjv overloads, the
			// second one taking this.erx.
			this.cif.TransferType = this.chg.cjv(this.cif);
			this.cif.ConnectionMode = this.chg.cjv(this.erx);
			
			string note = String.Empty;
			
			// The note is added only when the mode is explicit and differs from chg.ezc.ru; for
			// example, with ezc.ru Passive and the chosen mode Active the message names Active
			// mode, while Default or a match leaves the note empty.
			if(this.cif.ConnectionMode != ConnectionModes.Default &&
				this.cif.ConnectionMode != this.chg.ezc.ru)
			{
				switch(this.cif.ConnectionMode)
				{
				case ConnectionModes.Active:
					note = "(Activeモードで処理しました)";
					break;
				case ConnectionModes.Passive:
					note = "(Passiveモードで処理しました)";
					break;
				}
			}
			
			// A null encoding from chg.fnl means a direct CopyTo that overwrites any existing
			// local file.
			System.Text.Encoding encoding = this.chg.fnl(this.cif);
			
			if(encoding == null)
			{
				// 文字コード指定なし
				
				this.cif.CopyTo(this.cig.FullName, true);
				
				this.chf = "ファイルをダウンロードしました。" + note;
			}
			else
			{
				// 文字コード指定あり
				
				System.IO.MemoryStream s1 = new System.IO.MemoryStream();
				// The whole remote file is buffered in memory, and Position is reset to 0 so ak.mo
				// is handed the stream from its start.
				this.cif.WriteTo(s1);
				
				s1.Position = 0;
				ak.mo converter =
					new ak.mo(s1, encoding);
				
				string message;
				
				// converter.dcs is passed to Encoding.GetEncoding and compared with the wanted
				// encoding; when they differ, s1 is replaced by converter.dct, which must be a
				// MemoryStream for the cast to succeed, and the message names both encodings as "[
				// source -> target ]".
				if(System.Text.Encoding.GetEncoding(converter.dcs) != encoding)
				{
					// ダウンロードした文字コードと処理文字コードに
					// 差がある場合だけ処理文字コードに変換して
					// ローカルファイルに転送する
					
					s1 = (System.IO.MemoryStream)converter.dct;
					
					message = "ファイルをダウンロードしました。" + note
						+ "[ " + System.Text.Encoding.GetEncoding(
							converter.dcs).EncodingName + " -> "
						+ encoding.EncodingName + " ]";
				}
				else
				{
					// ダウンロードした文字コードと処理文字コードに
					// 差がない場合はそのままローカルファイルに転送する
					
					message =
						"ファイルをダウンロードしました。" + note;
				}
				
				// FileMode.Create truncates any existing local file, and the finally block closes
				// both streams even when the write throws.
				System.IO.Stream s2 = new System.IO.FileStream(
					this.cig.FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				
				try
				{
					// MemoryStream.WriteTo writes the stream's entire contents whatever its
					// Position.
					s1.WriteTo(s2);
				}
				finally
				{
					s1.Close();
					s2.Close();
				}
				
				this.chf = message;
			}
			
			// With chg.ezc.st set, the creation, last-access and last-write times are all set to
			// the remote creation time given to the constructor.
			if(this.chg.ezc.st)
			{
				System.IO.File.SetCreationTime(
					this.cig.FullName, this.cih);
				System.IO.File.SetLastAccessTime(
					this.cig.FullName, this.cih);
				System.IO.File.SetLastWriteTime(
					this.cig.FullName, this.cih);
			}
		}
		
		/// <summary>
		/// Removes the local target file if it exists; the remote file is left alone.
		/// </summary>
		public override void Run()
		{
			if(this.cig.Exists)
			{
				this.cig.Delete();
			}
		}
	}
	
	public partial class CopyFileTask : FileSystemItem
	{
		public override jf Kind
		{
			get
			{
				return jf.cjv;
			}
		}
		
		public override bool IsUploadKind
		{
			get
			{
				return false;
			}
		}
		
		public override bool IsDownloadKind
		{
			get
			{
				return false;
			}
		}
		
		public override long Size
		{
			get
			{
				return this.cii;
			}
		}
		
		public override string FullPath
		{
			get
			{
				return this.cij.FullName;
			}
		}
		
		public CopyFileTask(System.IO.FileInfo fileInfo, System.IO.FileInfo localFileInfo, ix verify) : base(verify)
		{
			this.cij = fileInfo;
			this.cik = localFileInfo;
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override string ParentPath
		{
			get
			{
				return String.Empty;
			}
		}

		public override string LocalParentPath
		{
			get
			{
				return this.cik.Directory.FullName;
			}
		}

		public override FileSystemInfo FtpEntry
		{
			get
			{
				return null;
			}
		}

		public override System.IO.FileSystemInfo LocalEntry
		{
			get
			{
				return this.cik;
			}
		}

		public override string Name
		{
			get
			{
				return this.cij.Name;
			}
		}
		
		public override hx ItemType
		{
			get
			{
				return hx.cjaa;
			}
		}
		
		public override hy Status
		{
			get
			{
				return hy.cijj;
			}
		}
		
		public override hy InitialStatus
		{
			get
			{
				return hy.cijj;
			}
		}
		
		public override bool ShouldProcess
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Reads the source length into Size, then copies over the target path, overwriting an
		/// existing file.
		/// </summary>
		protected override void Run(FtpClient ftpClt)
		{
			this.cii = this.cij.Length;
			
			this.cij.CopyTo(this.cik.FullName, true);
			
			// All three timestamps get the current time rather than the source's; each call reads
			// DateTime.Now separately, so the values can differ slightly.
			System.IO.File.SetCreationTime(
				this.cik.FullName, DateTime.Now);
			System.IO.File.SetLastAccessTime(
				this.cik.FullName, DateTime.Now);
			System.IO.File.SetLastWriteTime(
				this.cik.FullName, DateTime.Now);
			
			this.chf = "ファイルをコピーしました。";
		}
		
		public override void Run()
		{
			// なにもしない
		}
	}
	
	public partial class UploadFileTask : FileSystemItem
	{
		public override jf Kind
		{
			get
			{
				return jf.Upload;
			}
		}
		
		public override bool IsUploadKind
		{
			get
			{
				return true;
			}
		}
		
		public override bool IsDownloadKind
		{
			get
			{
				return false;
			}
		}
		
		public override long Size
		{
			get
			{
				return this.cil;
			}
		}
		
		public UploadFileTask(FileInfo fileInfo, System.IO.FileInfo localFileInfo, ix verify) : base(verify)
		{
			this.cim = fileInfo;
			this.cin = localFileInfo;
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override string ParentPath
		{
			get
			{
				return this.chg.ezc.tq(this.cim.Directory);
			}
		}

		public override string LocalParentPath
		{
			get
			{
				return this.cin.Directory.FullName;
			}
		}

		public override FileSystemInfo FtpEntry
		{
			get
			{
				return this.cim;
			}
		}

		public override System.IO.FileSystemInfo LocalEntry
		{
			get
			{
				return this.cin;
			}
		}

		public override string Name
		{
			get
			{
				return this.cim.Name;
			}
		}
		
		public override hx ItemType
		{
			get
			{
				return hx.cjaa;
			}
		}
		
		public override hy InitialStatus
		{
			get
			{
				return hy.cijw;
			}
		}
		
		public override hy Status
		{
			get
			{
				return hy.cijw;
			}
		}
		
		public override bool ShouldProcess
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Unlike DownloadFileTask, FullPath here is the local source path.
		/// </summary>
		public override string FullPath
		{
			get
			{
				return this.cin.FullName;
			}
		}
		
		protected override void Run(FtpClient ftpClt)
		{
			if(this.cim.FtpClient != ftpClt)
			{
				this.cim = new FileInfo(
					ftpClt, this.cim.FullName);
			}
			
			// Size comes from the local file, the source of the upload.
			this.cil = this.cin.Length;
			
			this.cim.TransferType = this.chg.cjv(this.cim);
			this.cim.ConnectionMode = this.chg.cjv(this.erx);
			
			string note = String.Empty;
			
			if(this.cim.ConnectionMode != ConnectionModes.Default &&
				this.cim.ConnectionMode != this.chg.ezc.ru)
			{
				switch(this.cim.ConnectionMode)
				{
				case ConnectionModes.Active:
					note = "(Activeモードで処理しました)";
					break;
				case ConnectionModes.Passive:
					note = "(Passiveモードで処理しました)";
					break;
				}
			}
			
			// chg.cjw supplies the upload encoding; null sends the local file unchanged via
			// ReadFrom with its path.
			System.Text.Encoding encoding = this.chg.cjw(this.cim);
			
			if(encoding == null)
			{
				// 文字コード指定なし
				
				this.cim.ReadFrom(this.cin.FullName);
			}
			else
			{
				// 文字コード指定あり
				
				ak.mo converter = new ak.mo(this.cin.FullName, encoding);
				
				// On a mismatch the remote file is filled from converter.dct and the note gets the
				// "[ source -> target ]" suffix; otherwise the local file is sent by path
				// unchanged.
				if(System.Text.Encoding.GetEncoding(converter.dcs) != encoding)
				{
					// アップロードする文字コードと処理文字コードに
					// 差がある場合だけ処理文字コードに変換して
					// サーバーに転送する
					
					this.cim.ReadFrom(converter.dct);
					
					note += "[ " + System.Text.Encoding.GetEncoding(
							converter.dcs).EncodingName + " -> "
						+ encoding.EncodingName + " ]";
				}
				else
				{
					// アップロードする文字コードと処理文字コードに
					// 差がない場合はそのままサーバーに転送する
					
					this.cim.ReadFrom(this.cin.FullName);
				}
			}
			
			// When chg.fnk gives a Permission, a single PermissionItem becomes this task's only
			// child in chh; otherwise chh is not assigned here.
			Permission permission = this.chg.fnk(this.cim);
			if(permission != null)
			{
				this.chh = new FileSystemItem[] {
					new PermissionItem(this.cim, permission, this.chg)};
			}
			
			// With chg.ezc.ss set, the remote CreationTime is set from the local LastWriteTime;
			// any exception is swallowed and a failure notice is put in front of the note, so the
			// upload message is still recorded.
			if(this.chg.ezc.ss)
			{
				try
				{
					this.cim.CreationTime = this.cin.LastWriteTime;
				}
				catch
				{
					note = "タイムスタンプの変更は出来ませんでした。" + note;
				}
			}
			
			this.chf = "ファイルをアップロードしました。" + note;
		}
		
		/// <summary>
		/// Deletes the remote file if it exists; the local source is kept.
		/// </summary>
		public override void Run()
		{
			if(this.cim.Exists)
			{
				this.cim.Delete();
			}
		}
	}
}
