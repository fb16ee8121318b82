/*
 * A remote file handle whose transfers all go through its FtpClient. Each transfer carries this
 * file's own TYPE and connection mode. Downloads are buffered whole in a MemoryStream before being
 * written out, and uploads take either a local path or a stream. Exists and Length come from the
 * parent folder's listing through the base class.
 */
using System.IO;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// サーバー上のファイル
	/// </summary>
	public class FileInfo : FileSystemInfo
	{
		private TransferTypes transferType=TransferTypes.Binary;
		private ConnectionModes connectionMode=ConnectionModes.Default;

		public FileInfo(FtpClient client,string path):base(client,path)
		{
		}

		public bool Exists
		{
			get{return	ListedExists;}
		}

		public long Length
		{
			get{return	ListedLength;}
		}

		public DirectoryInfo Directory
		{
			// For "/a/b.txt" the directory is "/a".
			get{return	new DirectoryInfo(FtpClient,Path.GetDirectoryName(FullName));}
		}

		/// <summary>転送するときのTYPE</summary>
		public TransferTypes TransferType
		{
			get{return	transferType;}
			set{transferType=value;}
		}

		/// <summary>転送するときの接続モード。Defaultならクライアントの設定に従う。</summary>
		public ConnectionModes ConnectionMode
		{
			get{return	connectionMode;}
			set{connectionMode=value;}
		}

		/// <summary>RETRコマンドでローカルのファイルにダウンロードする</summary>
		public void CopyTo(string localPath,bool overwrite)
		{
			MemoryStream buffer=FtpClient.Download(this);

			// With overwrite false, FileMode.CreateNew makes the local write fail if the file
			// exists; the download has already finished by then.
			using(FileStream stream=new FileStream(localPath,overwrite?FileMode.Create:FileMode.CreateNew))
			{
				buffer.WriteTo(stream);
			}
		}

		/// <summary>RETRコマンドでストリームにダウンロードする</summary>
		public void WriteTo(Stream stream)
		{
			FtpClient.Download(this).WriteTo(stream);
		}

		/// <summary>STORコマンドでローカルのファイルをアップロードする</summary>
		public void ReadFrom(string localPath)
		{
			FtpClient.Upload(this,localPath,null);
		}

		/// <summary>STORコマンドでストリームの残りをアップロードする</summary>
		public void ReadFrom(Stream stream)
		{
			FtpClient.Upload(this,null,stream);
		}

		/// <summary>DELEコマンドでファイルを削除する</summary>
		public void Delete()
		{
			FtpClient.DeleteFile(this);
		}
	}
}
