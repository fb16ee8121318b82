/*
 * Sets a remote file's modification time by sending MDTM with the timestamp placed before the
 * path. Path, time and options are set by the TimedCommand constructor. On success, the path and
 * time are passed to FileDates.Set.
 */
using System;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// MDTMコマンドでファイルの更新時刻を設定するクラス
	/// </summary>
	internal class SetFileTimeCommand : TimedCommand
	{
		public SetFileTimeCommand(RemotePath remotePath,DateTime modifyTime,TransferOptions options):base(remotePath,modifyTime,options)
		{
		}

		protected override bool Execute()
		{
			string request;
			
			if(path.Kind.Equals(PathKind.Relative))
			{
				// The time is written as 14 digits, so 2 Jan 2020 03:04:05 becomes
				// "20200102030405". A relative path sends only Name.
				request="MDTM "+time.ToString("yyyyMMddHHmmss")+" "+path.Name;
			}
			else
			{
				request="MDTM "+time.ToString("yyyyMMddHHmmss")+" "+path.FullName;
			}
			
			Receive(request);
			
			switch(response.Code)
			{
				case ReplyCode.FileUnavailable:
					error=new FtpError(response,request,"時刻の変更に失敗しました。\r\n"+path.FullName);
					return false;
				case ReplyCode.Timeout:
					error=new FtpError(response,request,"サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
					return false;
				// Both FileActionOk and FileStatus are treated as success, and the local record is
				// updated only in these cases.
				case ReplyCode.FileActionOk:
				case ReplyCode.FileStatus:
					FileDates.Set(path,time);
					
					return true;
				default:
					error=new FtpError(response,request);
					return false;
			}
		}
	}
}
