namespace App.Listing2
{
	internal abstract partial class FileNode : App.Items.ListItem
	{
		public static ColumnSorter SharedEntries;

		protected int normalImageIndex;
		protected int selectedImageIndex;
		private FileNode counterpart;
		protected App.Encoding.FtpSiteSettings account;
		private bool isLinked;
		protected bool isLoaded;
		private bool isRefreshed;
		/// <summary>
		/// -1 means no sort position has been assigned yet.
		/// </summary>
		protected int sortIndex = -1;
		private FileNode.NodeState state;

		protected abstract string DisplayName
		{
			get;
		}

		protected abstract long SizeBytes
		{
			get;
		}

		protected abstract System.DateTime ModifiedAt
		{
			get;
		}

		public abstract bool IsDirectory
		{
			get;
		}

		public abstract FileNode Root
		{
			get;
		}

		public abstract bool IsVisible
		{
			get;
		}

		protected abstract void LoadChildren();

		protected abstract void NotifyChanged( string name );

		protected abstract void ClearChildren();

		protected abstract void ExpandNode();

		protected abstract string GetKey();

		public abstract void Rebuild();

		static FileNode()
		{
			SharedEntries = new ColumnSorter();
		}

		protected FileNode( App.Encoding.FtpSiteSettings owner )
		{
			account = owner;
			// New nodes take the site-wide highlight setting when they are created, and again
			// whenever ResetState runs.
			Highlighted = App.Config.AppContext.Sites.HighlightNewItems;
			sortIndex = -1;
			isLinked = false;
			isLoaded = false;
		}

		public FileNode Parent2
		{
			get
			{
				return counterpart;
			}
		}



		/// <summary>
		/// Despite the name, this marks the node as already paired, so PropagateChange skips
		/// pairing it.
		/// </summary>
		public void MarkDirty()
		{
			isLinked = true;
		}

		public void ApplyNormalImage()
		{
			ImageIndex = normalImageIndex;
		}

		public void ApplySelectedImage()
		{
			ImageIndex = selectedImageIndex;
		}

		public void RefreshNode()
		{
			UpdateLabel();
			EnsureExpanded();
			PropagateChange();
		}

		/// <summary>
		/// 情報を更新する
		/// </summary>
		public void Reload()
		{
			// The flags are cleared after the children load, so EnsureExpanded and PropagateChange
			// below run their full paths again.
			LoadChildren();
			isRefreshed = false;
			UpdateLabel();
			isLoaded = false;
			EnsureExpanded();
			UpdateItem( this );
			isLinked = false;
			PropagateChange();
		}

		public void ResetState()
		{
			// A node that has never been expanded has nothing to reset.
			if ( isLoaded )
			{
				RequestUpdate( Priority.High, GetKey() );
				state = null;
				Highlighted = App.Config.AppContext.Sites.HighlightNewItems;
				UpdateItem( this );
				isLinked = false;
				PropagateChange();
			}
		}

		public void Detach()
		{
			// Unlinks the counterpart first and then this node, so neither keeps a reference to
			// the other.
			SetCounterpart( counterpart, null );
			SetCounterpart( this, null );
		}

		public void EnsureExpanded()
		{
			if ( !isLoaded )
			{
				ExpandNode();
				isLoaded = true;
				UpdateItem( this );
			}
		}

		public void PropagateChange()
		{
			EnsureExpanded();

			if ( counterpart != null )
			{
				counterpart.EnsureExpanded();
			}

			// Pairing runs once per direction. The isLinked flags stop repeated calls from pairing
			// the nodes again.
			if ( !isLinked )
			{
				PairNodes( this, counterpart );
				isLinked = true;
			}

			if ( counterpart != null && !counterpart.isLinked )
			{
				PairNodes( counterpart, this );
				counterpart.isLinked = true;
			}
		}

		protected class NodeState
		{
			public int SortKey = -1;
			public int GroupKey = -1;
			public int ImageKey = -1;

			public NodeState()
			{
			}
		}
	}
}
