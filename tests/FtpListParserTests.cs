/*
 * Feeds fixed listing text to the Unix and MS-DOS list loaders and checks the entries they build:
 * kind, name, size, time and permission. A loader returns a Hashtable keyed by folder path, whose
 * values are ArrayLists of entries, and the Load helper picks out the list for /d.
 */
using System;
using System.Collections;
using System.IO;
using DirectoryInfo = MELVALOR.IO.DirectoryInfo;
using FileInfo = MELVALOR.IO.FileInfo;
using FileSystemInfo = MELVALOR.IO.FileSystemInfo;
using MELVALOR.IO;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Unix and MS-DOS listing rules.
	/// </summary>
	public class FtpListParserTests
	{
		private static ArrayList Load(ListDataLoader loader, string text)
		{
			// No client is passed, so the entries come from the text alone.
			return (ArrayList)loader.Load(null, "/d", new StringReader(text))["/d"];
		}

		[Fact]
		public void UnixListingGivesKindSizeTimeAndPermission()
		{
			UnixListDataLoader loader = new UnixListDataLoader();
			// The nine-hour difference is added to each parsed time, so Mar 04 2020 becomes 09:00
			// that day.
			loader.TimeDifference = TimeSpan.FromHours(9);
			ArrayList entries = Load(loader,
				"total 12\r\n" +
				"drwxr-xr-x    2 0        0            4096 Jan 02  2019 .\r\n" +
				"drwxr-x---    2 ftp      ftp          4096 Feb 03  2019 sub dir\r\n" +
				"-rw-r--r--    1 ftp      ftp           123 Mar 04  2020 a b.txt\r\n" +
				"lrwxrwxrwx    1 ftp      ftp             5 Apr 05  2021 link -> a b.txt\r\n");

			// Five lines give three entries, because the total line and the . entry are dropped.
			Assert.Equal(3, entries.Count);
			DirectoryInfo dir = (DirectoryInfo)entries[0];
			Assert.Equal("/d/sub dir", dir.FullName);
			// rwxr-x--- reads as 7, 5, 0.
			Assert.Equal("750", dir.Permission.PermissionCode);
			FileInfo file = (FileInfo)entries[1];
			Assert.Equal(123, file.Length);
			Assert.Equal(new DateTime(2020, 3, 4, 9, 0, 0), file.CreationTime);
			// A link keeps only the part before the arrow as its name.
			Assert.Equal("link", ((FileSystemInfo)entries[2]).Name);
		}

		[Theory]
		[InlineData("Dec 31 23:59", "2024-01-10", "2023-12-31 23:59")]
		[InlineData("Jan 09 08:00", "2024-01-10", "2024-01-09 08:00")]
		[InlineData("Jun 30  2001", "2024-01-10", "2001-06-30 00:00")]
		public void UnixTimeWithoutYearIsNotInTheFuture(string text, string now, string expected)
		{
			// Splits, for example, Dec 31 23:59 into the month, the day, and the field that holds
			// either a time or a year.
			string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// With now at 2024-01-10, Dec 31 of 2024 would lie ahead, so it falls back to 2023.
			// Jan 09 has already passed and stays in 2024. A field holding a year is taken as it
			// stands, at midnight.
			Assert.Equal(DateTime.Parse(expected), UnixListDataLoader.ParseTime(parts[0], parts[1], parts[2], DateTime.Parse(now)));
		}

		[Fact]
		public void RecursiveListingFillsEachFolder()
		{
			// A recursive listing has a header per folder: . maps to /d and ./s to /d/s, and each
			// header fills its own key.
			Hashtable folders = new UnixListDataLoader().Load(null, "/d", new StringReader(
				".:\r\ndrwxr-xr-x 2 0 0 4096 Jan 02  2019 s\r\n\r\n./s:\r\n-rw-r--r-- 1 0 0 7 Jan 02  2019 f\r\n"));
			Assert.Equal("s", ((FileSystemInfo)((ArrayList)folders["/d"])[0]).Name);
			Assert.Equal("/d/s/f", ((FileSystemInfo)((ArrayList)folders["/d/s"])[0]).FullName);
		}

		[Fact]
		public void MsdosListingGivesKindSizeAndTime()
		{
			// Two-digit years span both centuries here: 24 gives 2024 and 99 gives 1999. 11:05PM
			// is hour 23 and 12:10AM is hour 0. A line that fits neither form is skipped.
			ArrayList entries = Load(new MsdosListDataLoader(),
				"01-31-24  11:05PM       <DIR>          My Folder\r\n" +
				"02-01-99  12:10AM                 1234 file.txt\r\n" +
				"not a listing line\r\n");

			Assert.Equal(2, entries.Count);
			Assert.Equal("My Folder", ((DirectoryInfo)entries[0]).Name);
			Assert.Equal(new DateTime(2024, 1, 31, 23, 5, 0), ((DirectoryInfo)entries[0]).CreationTime);
			Assert.Equal(1234, ((FileInfo)entries[1]).Length);
			Assert.Equal(new DateTime(1999, 2, 1, 0, 10, 0), ((FileInfo)entries[1]).CreationTime);
		}
	}
}
