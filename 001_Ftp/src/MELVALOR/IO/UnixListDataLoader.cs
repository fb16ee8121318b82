/*
 * Reads one ls -l style line into a file or folder entry. The type letter decides folder or not,
 * and the nine permission characters go to Permission.Parse. Month, day and time-or-year become a
 * DateTime. Symbolic links keep only their own name and are treated as files.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// UNIXのls -l形式の一覧を読むクラス
	/// </summary>
	/// <example>drwxr-xr-x    2 1000     1000         4096 Jan 31 23:59 name</example>
	public class UnixListDataLoader : ListDataLoader
	{
		private static readonly Regex line=new Regex(
			@"^([-dlbcps])([-rwxsStT]{9})\S*\s+\d+\s+\S+\s+\S+\s+(\d+)\s+(\w{3})\s+(\d{1,2})\s+(\d{1,2}:\d{2}|\d{4})\s(.*)$");

		internal override FileSystemInfo Parse(FtpClient client,string directory,string text)
		{
			Match match=line.Match(text);

			if(!match.Success)return null;

			string name=match.Groups[7].Value;
			bool isDirectory=match.Groups[1].Value=="d";

			// シンボリックリンクは"名前 -> リンク先"と表示される
			if(match.Groups[1].Value=="l"&&name.IndexOf(" -> ")>0)name=name.Substring(0,name.IndexOf(" -> "));

			return Create(client,directory,name,isDirectory,long.Parse(match.Groups[3].Value),
				ParseTime(match.Groups[4].Value,match.Groups[5].Value,match.Groups[6].Value,DateTime.Now),
				Permission.Parse(match.Groups[2].Value));
		}

		/// <summary>"Jan 31 23:59"、"Jan 31  2020"のような時刻を読む</summary>
		/// <remarks>年のないものは、nowより先にならない年とする。</remarks>
		internal static DateTime ParseTime(string month,string day,string timeOrYear,DateTime now)
		{
			int monthNumber=DateTime.ParseExact(month,"MMM",CultureInfo.InvariantCulture).Month;

			// A value without a colon is a year, as in "Jan 31  2020", and gives midnight of that
			// day.
			if(timeOrYear.IndexOf(':')<0)
				return new DateTime(int.Parse(timeOrYear),monthNumber,int.Parse(day));

			string[] hourMinute=timeOrYear.Split(':');
			DateTime time=new DateTime(now.Year,monthNumber,int.Parse(day),int.Parse(hourMinute[0]),int.Parse(hourMinute[1]),0);

			// 時差の分だけ先になることはある
			if(time>now.AddDays(1))time=time.AddYears(-1);

			return time;
		}
	}
}
