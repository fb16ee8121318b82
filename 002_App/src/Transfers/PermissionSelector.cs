/*
 * Gives the Permission for a remote or local item, returning null when qi.tb is set or no entry
 * matches, and stores an entry per path built from each item's own permission code.
 */
using System.Collections;
using MELVALOR.IO;

namespace Transfers
{
	public class PermissionSelector : ap
	{
		public PermissionSelector(ba owner) : base(owner)
		{
		
		}
		
		public aw[] Items
		{
			get
			{
				ArrayList list = new ArrayList(this.elw);
				
				return (aw[])list.ToArray(typeof(aw));
			}
			set
			{
				base.elw = (an[])value;
			}
		}
		
		public Permission GetPermission(FileSystemInfo item)
		{
			if(qi.tb)
			{
				// Permission全体無効
				return null;
			}
			
			// Permission指定
			an d = this.qk(item);
			
			if(d == null)
			{
				return null;
			}
			
			return ((aw)d).eme;
		}
		
		public Permission GetPermission(System.IO.FileSystemInfo localItem)
		{
			if(qi.tb)
			{
				// Permission全体無効
				return null;
			}
			
			// Permission指定
			an d = this.qk(localItem);
			
			if(d == null)
			{
				return null;
			}
			
			return ((aw)d).eme;
		}
		
		/// <summary>
		/// Items are taken from last to first, and each entry reads the item's
		/// Permission.PermissionCode, so every item needs a non-null Permission or the loop throws
		/// partway through.
		/// </summary>
		public void SetPermission(FileSystemInfo[] items)
		{
			for(int i = items.Length-1; 0 <= i; i--)
			{
				this.fks(items[i]);
				
				aw d = new aw(
					this.qi.tq(items[i]), items[i].Permission.PermissionCode);
				
				this.qk(0, d);
			}
		}
	}
}
