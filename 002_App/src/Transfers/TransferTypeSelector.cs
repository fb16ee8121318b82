/*
 * Gives the FTP transfer type for a remote or local item, falling back to Binary when qi.tf is set
 * or no entry matches, and stores per-path transfer types.
 */
using System;
using System.Collections;
using MELVALOR.IO;
using MELVALOR.Net;

namespace Transfers
{
	public class TransferTypeSelector : ap
	{
		public TransferTypeSelector(ba owner) : base(owner)
		{
		
		}
		
		public ar[] Items
		{
			get
			{
				// The getter builds a fresh array, so editing it does not change elw; every
				// element must be an ar or ToArray throws.
				ArrayList list = new ArrayList(this.elw);
				
				return (ar[])list.ToArray(typeof(ar));
			}
			set
			{
				base.elw = (an[])value;
			}
		}
		
		public TransferTypes GetTransferType(FileSystemInfo item)
		{
			if(qi.tf)
			{
				// TransferType全体無効
				return TransferTypes.Binary;
			}
			
			// TransferType指定
			an d = this.qk(item);
			
			if(d == null)
			{
				return TransferTypes.Binary;
			}
			
			return ((ar)d).ely;
		}
		
		public TransferTypes GetTransferType(System.IO.FileSystemInfo localItem)
		{
			if(qi.tf)
			{
				// TransferType全体無効
				return TransferTypes.Binary;
			}
			
			// TransferType指定
			an d = this.qk(localItem);
			
			if(d == null)
			{
				return TransferTypes.Binary;
			}
			
			return ((ar)d).ely;
		}
		
		/// <summary>
		/// The cast gives null when no entry is found, and throws InvalidCastException if the entry
		/// is not an ar.
		/// </summary>
		public ar GetFtpEntry(FileSystemInfo item)
		{
			return (ar)this.__n32ebb1abcc1c601ceb9c4e3c(item);
		}
		
		public ar GetLocalEntry(System.IO.FileSystemInfo localItem)
		{
			return (ar)this.__n32ebb1abcc1c601ceb9c4e3c(localItem);
		}
		
		public void SetTransferType(FileSystemInfo[] items, TransferTypes tt)
		{
			for(int i = items.Length-1; 0 <= i; i--)
			{
				this.fks(items[i]);
				
				ar d = new ar(this.qi.tq(items[i]), tt);
				
				this.qk(0, d);
			}
		}
		
		/// <summary>
		/// Local paths have l.gs.bzw replaced by l.gs.bzx before storing, while remote paths from
		/// qi.tq are stored as given; both loops run from the last item to the first.
		/// </summary>
		public void SetTransferType(System.IO.FileSystemInfo[] localItems, TransferTypes tt)
		{
			for(int i = localItems.Length-1; 0 <= i; i--)
			{
				this.fku(localItems[i]);
				
				ar d = new ar(this.qi.tq(localItems[i]).Replace(
					l.gs.bzw, l.gs.bzx), tt);
				
				this.qk(0, d);
			}
		}
	}
}
