/*
 * Decides whether a remote or local item takes part in a transfer, and records directory paths as
 * new ao entries.
 */
using System;
using System.Collections;
using MELVALOR.IO;

namespace Transfers
{
	
	public class FileFilter : ap
	{
		public FileFilter(ba owner) : base(owner)
		{
		
		}
		
		public ao[] Items
		{
			get
			{
				ArrayList list = new ArrayList(this.elw);
				
				return (ao[])list.ToArray(typeof(ao));
			}
			set
			{
				base.elw = (an[])value;
			}
		}
		
		public bool IsIncluded(FileSystemInfo item)
		{
			// With qi.sf set, a name whose Shift_JIS byte count differs from its length is
			// excluded before any other check; "ab漢字" has 4 characters but 6 bytes, so it is
			// rejected.
			if(qi.sf)
			{
				// 強制ＡＳＣＩＩ
				if(item.Name.Length != System.Text.Encoding.GetEncoding("sjis").GetByteCount(item.Name))
				{
					return false;
				}
			}
			
			// qi.te includes everything that passed the check above; otherwise an item with no
			// entry is included, and one with an entry is included only when that entry's elv is
			// false.
			if(qi.te)
			{
				return true;
			}
			
			an d = this.qk(item);
			
			if(d == null)
			{
				return true;
			}
			
			return !((ao)d).elv;
		}
		
		public bool IsIncluded(System.IO.FileSystemInfo localItem)
		{
			if(qi.sf)
			{
				// 強制ＡＳＣＩＩ
				if(localItem.Name.Length != System.Text.Encoding.GetEncoding("sjis").GetByteCount(localItem.Name))
				{
					return false;
				}
			}
			
			if(qi.te)
			{
				return true;
			}
			
			an d = this.qk(localItem);
			
			if(d == null)
			{
				return true;
			}
			
			return !((ao)d).elv;
		}
		
		public void AddFtpDirectory(FileSystemInfo item)
		{
			string s = this.qi.tq(item);
			
			if(this.__n32ebb1abcc1c601ceb9c4e3c(s) == null)
			{
				this.qk(new ao(s, true));
			}
		}
		
		/// <summary>
		/// The local path has l.gs.bzw replaced by l.gs.bzx before the lookup, and a new ao(s,
		/// true) is passed to qk only when no entry is found for s.
		/// </summary>
		public void AddLocalDirectory(System.IO.FileSystemInfo localItem)
		{
			string s = this.qi.tq(localItem).Replace(
				l.gs.bzw, l.gs.bzx);
			
			if(this.__n32ebb1abcc1c601ceb9c4e3c(s) == null)
			{
				this.qk(new ao(s, true));
			}
		}
	}
}
