/*
 * A list view row that also acts as a tree node. It keeps a parent, a sortable children collection
 * and an expanded flag, and asks an ExtendedListView to insert, hide or remove the rows of its
 * children. Its own check flag mirrors the row's Checked state and raises StateChanged when it is
 * changed through IsChecked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Items {
	public partial class ListItem : ListViewItem {
    private bool m_checked;
    private SortableItemCollection m_children;
    private ListItem m_parent;
    private Bitmap m_image;
    private bool m_flag;
    public bool Highlighted;
    private Size IconSize {
      get;
      set;
    }
    public event ItemNotifyHandler StateChanged, ItemChanged;
    public ListItem NextItem {
      get;
      private set;
    }
    public ListItem PreviousItem {
      get;
      private set;
    }
    public bool IsCheckedSafely {
      get {
        // Any exception from reading Checked is swallowed and reads as false.
        try {
          return this.Checked;
        } catch {
          return false;
        }
      }
    }
    public CheckState CheckStatus {
      get;
      private set;
    }
    [Browsable(false)]
    public ListItem[] ChildItems {
      get {
        return this.GetChildList().SnapshotItems();
      }
    }
    [Browsable(false)]
    public string InternalName {
      get;
      private set;
    }
    public string Label {
      get {
        return this.Text;
      }
    }
    public SortableItemCollection Nodes {
      get;
      private set;
    }
    internal bool IsLeaf {
      get;
      private set;
    }
    [Browsable(false)]
    public int Depth {
      get;
      private set;
    }
    [Browsable(false)]
    public int Level {
      get;
      private set;
    }
    public bool IsChecked {
      get {
        return this.m_checked;
      }
      set {
        // The comparison uses the cached flag, not Checked, so a change made directly to Checked
        // is not seen here. Setting the same value again raises no event.
        if (this.m_checked
            == value) {
          return;
        }
        if (value) {
          SetChecked();
        } else {
          ResetChecked();
        }
      }
    }
    [Browsable(false)]
    public int Count {
      get;
      private set;
    }
    public SortableItemCollection Children {
      get {
        return this.m_children;
      }
    }
    public ListItem Parent {
      get {
        return this.m_parent;
      }
    }
    public ExtendedListView PrimaryValue {
      get;
      private set;
    }
    public ExtendedListView SecondaryValue {
      get;
      private set;
    }
    public bool IsIndexed {
      get {
        // Index is -1 while the row is not in a ListView.
        return this.Index > -1;
      }
    }
    public ListItem() {
			// The collection is given this item as its owner.
			this.m_children = new SortableItemCollection(this);
    }
    public ListItem(string text) : this() {
      this.Text = text;
    }
    public ListItem(string text, int imageIndex) : this(text) {
      this.ImageIndex = imageIndex;
    }

    /// <summary>
    /// True while the children of this item are shown below it in the list view.
    /// </summary>
    public bool IsExpanded {
      get {
        return this.m_expanded;
      }
    }
    private bool m_expanded;

    /// <summary>
    /// Shows the children below this item; the view inserts their rows after this row.
    /// </summary>
    public virtual void Expand() {
      // Repeated calls do nothing. The flag changes even when the item is not in an
      // ExtendedListView, in which case no rows are touched.
      if (this.m_expanded) {
        return;
      }
      this.m_expanded = true;
      ExtendedListView view = this.ListView as ExtendedListView;
      if (view != null) {
        view.ShowChildren(this);
      }
    }

    /// <summary>
    /// Hides the rows of the children (and of their children) again.
    /// </summary>
    public virtual void Collapse() {
      // Mirrors Expand: repeated calls do nothing, and without an ExtendedListView only the flag
      // changes.
      if (!this.m_expanded) {
        return;
      }
      this.m_expanded = false;
      ExtendedListView view = this.ListView as ExtendedListView;
      if (view != null) {
        view.HideChildren(this);
      }
    }

    private SortableItemCollection GetChildList() {
      return this.m_children;
    }
    private void SetChecked() {
      this.m_checked = true;
      // Both the cached flag and Checked are updated before StateChanged fires.
      this.Checked = true;
      if (this.StateChanged != null) {
        this.StateChanged(this);
      }
    }
    private void ResetChecked() {
      this.m_checked = false;
      this.Checked = false;
      if (this.StateChanged != null) {
        this.StateChanged(this);
      }
    }
    /// <summary>
    /// Takes the row of this item, and the rows of its shown children, out of the view.
    /// </summary>
    internal void RemoveFromView() {
      ExtendedListView view = this.ListView as ExtendedListView;
      if (view != null) {
        view.RemoveRows(this);
      }
    }
    /// <summary>
    /// Redraws the row of this item after its children changed.
    /// </summary>
    internal void RedrawRow() {
      // Only a row that is present in a view is invalidated, while ItemChanged is raised either
      // way.
      if (this.ListView != null && this.Index > -1) {
        this.ListView.Invalidate(this.Bounds);
      }
      if (this.ItemChanged != null) {
        this.ItemChanged(this);
      }
    }

    /// <summary>
    /// Takes this item out of its parent's children (and its rows out of the view).
    /// </summary>
    public new void Remove() {
      // A child is removed through its parent's collection. A top-level item uses
      // ListViewItem.Remove only when it is in a view, so a detached item is left alone.
      if (this.m_parent != null) {
        this.m_parent.Children.Remove(this);
      } else if (this.ListView != null) {
        base.Remove();
      }
    }

    public void ResetParent() {
      this.SetParent(null);
    }
    /// <summary>
    /// Changes only the back reference and leaves the parent's Children collection untouched, so
    /// the caller keeps both sides in step.
    /// </summary>
    internal void SetParent(ListItem parent) {
      this.m_parent = parent;
    }
    /// <summary>
    /// A base row has no colours to set and returns false. Subclasses may override this.
    /// </summary>
    public virtual bool SetColor(int index, Color color) {
      return false;
    }

    public delegate void ItemNotifyHandler(object sender);

    private delegate void CheckStateHandler(CheckState state);
    private delegate SortableItemCollection ChildFactory();
    private delegate string TextProvider();
    private delegate ListItem ParentProvider();
    public delegate void CheckedChangedHandler(object sender, bool ischecked);
    private delegate bool BoolProvider();
    private delegate int IntProvider();

  }
}
