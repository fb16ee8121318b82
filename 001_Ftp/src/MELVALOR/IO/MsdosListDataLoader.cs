/*
 * Reads one MS-DOS style listing line with a regular expression and turns it into a file or folder
 * entry. The date and the 12-hour clock become a DateTime, and <DIR> lines become folders with
 * zero length.
 */
using System;
using System.Text.RegularExpressions;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// MS-DOS形式の一覧を読むクラス
	/// </summary>
	/// <example>01-31-24  11:59PM       &lt;DIR&gt;          name</example>
	public class MsdosListDataLoader : ListDataLoader
	{
		private static readonly Regex line=new Regex(
			@"^(\d{2})-(\d{2})-(\d{2}|\d{4})\s+(\d{1,2}):(\d{2})\s*([AaPp][Mm])?\s+(<DIR>|\d+)\s+(.*)$");

		internal override FileSystemInfo Parse(FtpClient client,string directory,string text)
		{
			Match match=line.Match(text);

			if(!match.Success)return null;

			int year=int.Parse(match.Groups[3].Value);
			int hour=int.Parse(match.Groups[4].Value);

			// 2桁の年は70未満を2000年代とする
			if(year<70)year+=2000;
			else if(year<100)year+=1900;

			if(match.Groups[6].Success)
			{
				// With an AM/PM mark, 12 first becomes 0 and PM then adds twelve: "12:30AM" gives
				// hour 0, "12:30PM" gives 12 and "11:59PM" gives 23.
				hour%=12;
				if(match.Groups[6].Value.ToUpper()=="PM")hour+=12;
			}

			DateTime time=new DateTime(year,int.Parse(match.Groups[1].Value),int.Parse(match.Groups[2].Value),hour,int.Parse(match.Groups[5].Value),0);
			bool isDirectory=match.Groups[7].Value=="<DIR>";

			return Create(client,directory,match.Groups[8].Value,isDirectory,isDirectory?0:long.Parse(match.Groups[7].Value),time,null);
		}
	}
}
