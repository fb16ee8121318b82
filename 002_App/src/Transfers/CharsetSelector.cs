/*
 * Looks up and records per-path character-set settings for one transfer direction, chosen at
 * construction: up uses the ChangeUpCharset keys and the qi.tc switch, down uses the
 * ChangeDownCharset keys and qi.td. Each getter returns null or au.av.None when its direction's
 * switch is set or qk finds no entry, and otherwise a field of the entry cast to au.
 */
using System;
using System.Collections;
using System.Text;
using MELVALOR.IO;
using MELVALOR.Net;

namespace Transfers
{
	public partial class CharsetSelector : ap
	{
		public CharsetSelector(bool up, ba owner) : base(owner)
		{
			if(up)
			{
				this.qz = true;
				this.ra = "ChangeUpCharsetPaths";
				this.rb = "ChangeUpCharsetCodes";
			}
			else
			{
				this.qz = false;
				this.ra = "ChangeDownCharsetPaths";
				this.rb = "ChangeDownCharsetCodes";
			}
		}
		
		public au[] Items
		{
			get
			{
				// Returns a new array on each call, so editing it leaves elw unchanged; every
				// element must be an au or ToArray throws InvalidCastException.
				ArrayList list = new ArrayList(this.elw);
				
				return (au[])list.ToArray(typeof(au));
			}
			set
			{
				base.elw = (an[])value;
			}
		}
		
		public Encoding GetCharsetCode2(FileSystemInfo item)
		{
			if(this.qz)
			{
				if(qi.tc)
				{
					// ChangeUpCharset全体無効
					return null;
				}
			}
			else
			{
				if(qi.td)
				{
					// ChangeDownCharset全体無効
					return null;
				}
			}
			
			// ChangeUp／ChangeDownCharset指定
			an d = this.qk(item);
			
			if(d == null)
			{
				return null;
			}
			
			// This overload returns the entry's emb, while the other two getters return emc.
			return ((au)d).emb;
		}
		
		public au.av GetCharsetCode2(System.IO.FileSystemInfo localItem)
		{
			if(this.qz)
			{
				if(qi.tc)
				{
					// ChangeUpCharset全体無効
					return au.av.None;
				}
			}
			else
			{
				if(qi.td)
				{
					// ChangeDownCharset全体無効
					return au.av.None;
				}
			}
			
			// ChangeUp／ChangeDownCharset指定
			an d = this.qk(localItem);
			
			if(d == null)
			{
				return au.av.None;
			}
			
			return ((au)d).emc;
		}
		
		public au.av GetCharsetCode(FileSystemInfo item)
		{
			if(this.qz)
			{
				if(qi.tc)
				{
					// ChangeUpCharset全体無効
					return au.av.None;
				}
			}
			else
			{
				if(qi.td)
				{
					// ChangeDownCharset全体無効
					return au.av.None;
				}
			}
			
			// ChangeUp／ChangeDownCharset指定
			an d = this.qk(item);
			
			if(d == null)
			{
				return au.av.None;
			}
			
			return ((au)d).emc;
		}
		
		public au GetFtpEntry(FileSystemInfo item)
		{
			return (au)this.__n32ebb1abcc1c601ceb9c4e3c(item);
		}
		
		public au GetLocalEntry(System.IO.FileSystemInfo localItem)
		{
			return (au)this.__n32ebb1abcc1c601ceb9c4e3c(localItem);
		}
		
		/// <summary>
		/// Items are handled from last to first; the remote path from qi.tq is stored as given,
		/// whereas the local overload below replaces l.gs.bzw with l.gs.bzx first.
		/// </summary>
		public void SetCharsetCode(FileSystemInfo[] items, au.av cc)
		{
			for(int i = items.Length-1; 0 <= i; i--)
			{
				this.fks(items[i]);
				
				au d = new au(this.qi.tq(items[i]), cc);
				
				this.qk(0, d);
			}
		}
		
		public void SetCharsetCode(System.IO.FileSystemInfo[] localItems, au.av cc)
		{
			for(int i = localItems.Length-1; 0 <= i; i--)
			{
				this.fku(localItems[i]);
				
				au d = new au(this.qi.tq(localItems[i]).Replace(
					l.gs.bzw, l.gs.bzx), cc);
				
				this.qk(0, d);
			}
		}
	}
}
