/*
 * Holds ListItem rows in sorted order and mirrors each change into an ExtendedListView. That view
 * is either the host view passed in, or the view showing the owner item whose children these rows
 * are. Add finds each new item's position with the comparer, and a removal unparents the item and
 * redraws the rows next to it. ItemAdded and ItemRemoved fire once per item. Bulk methods hold
 * drawing with SuspendDrawing and ResumeDrawing, and the methods that touch the rows throw when
 * View needs Invoke. SortDirectionMarshaled is the only setter that crosses threads itself. The
 * nested ItemComparer orders rows by one column's text, ignoring case.
 */
using System;
using System.Windows.Forms;

namespace App.Items {

/// <summary>
/// ツリーのノードのコレクションクラスです。
/// </summary>
public partial class SortableItemCollection : System.Collections.CollectionBase {
    /// <summary>
    /// Turning this off makes Add append at the end with no duplicate check; the rows already held
    /// are not re-sorted.
    /// </summary>
    public bool AutoSortEnabled {
        get { return autoSort; }
        set { autoSort = value; }
    }

    /// <summary>
    /// Raised by Add after the item is inserted and parented, once for each item added through
    /// AddRange.
    /// </summary>
    [System.ComponentModel.Description("Occurs when an item is added to the collection.")]
    public ItemChangedHandler ItemAdded;

    /// <summary>
    /// Raised by RemoveItemAt after the item is unparented, so ClearAll raises it once per removed
    /// item.
    /// </summary>
    [System.ComponentModel.Description("Occurs when an item is removed from the collection.")]
    public ItemChangedHandler ItemRemoved;

    /// <summary>
    /// 並び順を取得・設定します。
    /// </summary>
    public System.Windows.Forms.SortOrder SortDirection {
        get { return comparer.Order; }
        // Changing the order re-sorts immediately, with drawing held by SuspendDrawing and
        // ResumeDrawing.
        set {
            // Only this level is re-sorted; child collections keep their order, since SortItems is
            // called with false.
            comparer.Order = value;
            SortItems(false);
        }
    }

    /// <summary>
    /// IComparer インターフェイスを実装するインスタンスを取得・設定します。
    /// </summary>
    public ISortSettings comparer {
        // Assigning a new comparer does not re-sort; the new order applies to later adds and to
        // the next SortItems.
        get { return sortSettings; }
        set { sortSettings = value; }
    }

    public System.Windows.Forms.SortOrder SortDirectionMarshaled {
        set {
            // Invoke blocks until ApplySortDirection has run on the view's thread, so the re-sort
            // is done when the setter returns.
            if (View != null && View.InvokeRequired) {
                View.Invoke(new SortOrderSetter(this.ApplySortDirection), new object[]{value});
            } else {
                ApplySortDirection(value);
            }
        }
    }
    private ExtendedListView viewHost;

    /// <summary>
    /// The list view that shows this collection: the view that owns it, or the view that shows the
    /// owner item. Null while the owner item is not shown.
    /// </summary>
    public ExtendedListView View {
        // The host view wins. Otherwise the owner item's list view is used when it is an
        // ExtendedListView, and in any other case the result is null.
        get {
            if (viewHost != null) {
                return viewHost;
            }
            return ownerItem == null ? null : ownerItem.ListView as ExtendedListView;
        }
    }

    public ExtendedListView ViewHost {
        get { return viewHost; }
    }

    /// <summary>
    /// Add passes this to each item as its parent. In a collection with a host view it is null, so
    /// top-level items get a null parent.
    /// </summary>
    private ListItem ownerItem;

    public ListItem OwnerItem {
        get { return ownerItem; }
    }

    public virtual ListItem this[int index] {
        get { return (ListItem)List[index]; }
    }

    protected virtual void OnItemAdded(ChangedArgs e) {
        if (ItemAdded != null) {
            ItemAdded(this, e);
        }
    }

    protected virtual void OnItemRemoved(ChangedArgs e) {
        if (ItemRemoved != null) {
            ItemRemoved(this, e);
        }
    }

    private bool autoSort = true;

    /// <summary>
    /// The default comparer sorts ascending on column 0.
    /// </summary>
    private ISortSettings sortSettings = new ItemComparer(System.Windows.Forms.SortOrder.Ascending);

    public SortableItemCollection(ExtendedListView owner) {
        viewHost = owner;
    }

    public SortableItemCollection(ListItem owner) {
        ownerItem = owner;
    }

    /// <summary>
    /// With neither a host view nor an owner, View is always null: nothing is drawn, and the thread
    /// checks never throw.
    /// </summary>
    public SortableItemCollection() {
    }

    private delegate void SortOrderSetter(System.Windows.Forms.SortOrder value);

    public class ItemComparer : ISortSettings, System.Collections.IComparer {
        public ItemComparer() : this(System.Windows.Forms.SortOrder.Ascending, 0) {
        }

        public ItemComparer(System.Windows.Forms.SortOrder order) : this(order, 0) {
            // Redundant with the chained constructor, which already sets sortOrder.
            sortOrder = order;
        }

        private System.Windows.Forms.SortOrder sortOrder = System.Windows.Forms.SortOrder.Ascending;

        private int columnIndex;

        /// <summary>
        /// テキスト比較クラスを作成します。
        /// </summary>
        public ItemComparer(System.Windows.Forms.SortOrder order, int column) {
            sortOrder = order;
            columnIndex = column;
        }

        /// <summary>
        /// 並び順を取得・設定します。
        /// </summary>
        public System.Windows.Forms.SortOrder Order {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        /// <summary>
        /// 比較する列を取得・設定します。
        /// </summary>
        public int Column {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        /// <summary>
        /// 現在のタイトルと指定したタイトルを比較します。
        /// </summary>
        public int Compare(object object1, object object2) {
            // Both arguments must be ListItem, or the casts throw InvalidCastException.
            ListItem item1 = (ListItem)object1;
            ListItem item2 = (ListItem)object2;
            int intReturn = 1;
            // When either item lacks the column, the result stays 1, so the first item counts as
            // the greater one.
            if (columnIndex < item1.SubItems.Count && columnIndex < item2.SubItems.Count) {
                // Both texts are upper-cased before the ordinal compare. Example: "apple" and
                // "Banana" become "APPLE" and "BANANA", which gives a negative result, so apple
                // comes first when ascending.
                intReturn = string.CompareOrdinal(item1.SubItems[columnIndex].Text.ToUpper(), item2.SubItems[columnIndex].Text.ToUpper());
            }
            switch (sortOrder) {
                case System.Windows.Forms.SortOrder.Ascending:
                    return intReturn;
                case System.Windows.Forms.SortOrder.Descending:
                    return -intReturn;
                default:
                    // With SortOrder.None every comparison returns 1.
                    return 1;
            }
        }
    }
    private delegate void RefreshAction();
    public ListItem[] SnapshotItems() {
        // Called off the view's thread this throws, so the caller has to invoke first.
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        int intSize = Count;
        // The array is a copy: items added or removed later do not change it.
        ListItem[] items = new ListItem[intSize];
        for (int i = 0; i < intSize; i++) {
            items[i] = this[i];
        }
        return items;
    }

    private delegate int CountGetter();
    private delegate string TextGetter();
    /// <summary>
    /// SuspendDrawing and ResumeDrawing bracket every bulk change so the view draws only once,
    /// after the change.
    /// </summary>
    public void SortItems(bool recursive) {
        //描画関係の保留
        if (View != null) {
            View.SuspendDrawing();
        }
        // ApplySort reorders InnerList directly, so no ItemAdded or ItemRemoved events are raised
        // by a sort.
        ApplySort(recursive);
        if (View != null) {
            View.ResumeDrawing();
        }
    }

    /// <summary>
    /// 指定したアイテムを含んでいるかを検査します。
    /// </summary>
    /// <param name="value">検査するアイテム</param>
    public virtual bool Contains(ListItem value) {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        bool flag = false;
        // The scan compares with == and stops at the first match.
        foreach (ListItem item in this) {
            if (value == item) {
                flag = true;
                break;
            }
        }
        return flag;
    }

    private bool IsInView(ListItem item) {
        if (View == null) {
            return false;
        }
        if (View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        ExtendedListView view = View;
        try {
            // Every row of the view counts, whatever item it sits under, and any exception during
            // the scan is treated as not found.
            foreach (System.Windows.Forms.ListViewItem targetItem in view.Items) {
                if (targetItem == item) {
                    return true;
                }
            }
        }catch{
        }
        return false;
    }

    private delegate SortableItemCollection ListFactory();

    /// <summary>
    /// アイテムを追加します。
    /// </summary>
    public virtual ListItem Add(string text, int imageIndex) {
        //追加
        ListItem item = new ListItem(text, imageIndex);
        Add(item);
        return item;
    }

    /// <summary>
    /// アイテムを追加します。
    /// </summary>
    public virtual ListItem Add(string text) {
        //追加
        ListItem item = new ListItem(text);
        Add(item);
        return item;
    }

    /// <summary>
    /// アイテムを並び順の位置に追加します。
    /// </summary>
    public virtual void Add(ListItem item) {
        // FindInsertIndex also returns -1 for an item that is already a row of the view.
        int intIndex = FindInsertIndex(item);
        // -1: the item is here already.
        if (intIndex == -1) {
            return;
        }
        // The item is inserted before it is parented, so SetParent sees it in the list.
        List.Insert(intIndex, item);
        item.SetParent(ownerItem);
        // The row is shown at once when the owner item shows its children.
        if (ownerItem != null && ownerItem.IsExpanded && View != null) {
            View.InsertChildRow(ownerItem, item);
        }
        // Listeners run after the row has been inserted into a view that shows the item.
        OnItemAdded(new ChangedArgs(item, Status.Added));
    }

    /// <summary>
    /// 並び順に並べ直します。true の場合は子のコレクションも並べ直します。
    /// </summary>
    private void ApplySort(bool recursive) {
        // With SortOrder.None the order is left as it is; ArrayList.Sort is not stable, so items
        // that compare equal can swap places.
        if (sortSettings.Order != System.Windows.Forms.SortOrder.None) {
            InnerList.Sort(sortSettings);
        }
        if (recursive) {
            foreach (ListItem item in InnerList) {
                // Each child collection sorts with its own comparer, not with this collection's
                // one.
                item.Children.ApplySort(true);
            }
        }
        // Shown rows follow the new order.
        if (View != null && ownerItem != null && ownerItem.IsExpanded) {
            // A collection held by a host view has no owner item, so no refresh is done at this
            // level.
            View.RefreshTree(ownerItem);
        }
    }

    private void ApplySortDirection(System.Windows.Forms.SortOrder value) {
        SortDirection = value;
    }

    /// <summary>
    /// コレクションにアイテムを追加します。
    /// </summary>
    public void AddRange(SortableItemCollection items) {
        //描画関係の保留
        if (View != null) {
            View.SuspendDrawing();
        }
        // Each item goes through Add, so it is placed in sort order, skipped when already present,
        // and announced with its own ItemAdded.
        AppendItems(items);
        if (View != null) {
            View.ResumeDrawing();
        }
    }

    internal void AppendItems(SortableItemCollection items) {
        foreach (ListItem item in items) {
            Add(item);
        }
    }

    private delegate void CheckStateSetter(System.Windows.Forms.CheckState state);

    /// <summary>
    /// コレクションからすべてのアイテムを削除します。
    /// </summary>
    public void ClearAll() {
        //描画関係の保留
        ExtendedListView owner = View;
        if (owner != null) {
            owner.SuspendDrawing();
        }
        RemoveAllItems();
        if (owner != null) {
            owner.ResumeDrawing();
        }
    }

    /// <summary>
    /// コレクションからすべてのアイテムを削除します。
    /// </summary>
    internal void RemoveAllItems() {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        while (Count > 0) {
            // Always removing index 0 never hits the tail redraw: after a removal index 0 equals
            // Count only when Count is 0. The last removal then redraws the owner row.
            RemoveItemAt(0);
        }
    }

    /// <summary>
    /// 指定したアイテムを削除します。
    /// </summary>
    /// <param name="item">削除するアイテム</param>
    public virtual void Remove(ListItem item) {
        //描画関係の保留
        ExtendedListView owner = View;
        if (owner != null) {
            owner.SuspendDrawing();
        }
        RemoveItemInternal(item);
        if (owner != null) {
            owner.ResumeDrawing();
        }
    }

    /// <summary>
    /// 描画関係なし
    /// </summary>
    internal void RemoveItemInternal(ListItem item) {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        // An item that is not in the collection is ignored, with no event.
        int intIndex = IndexOfItem(item);
        if (intIndex ==  - 1) {
            return;
        }
        RemoveItemAt(intIndex);
    }

    /// <remarks>
    /// 一番最初にある場合は0を設定する。
    /// マイナス１…ないっす。
    /// </remarks>
    public int IndexOfItem(ListItem value) {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        // Returns the first index whose item is == value, or -1 when there is none.
        int intIndex =  - 1;
        for (int i = 0; i < Count; i++) {
            if (this[i] == value) {
                intIndex = i;
                break;
            }
        }
        return intIndex;
    }

    /// <summary>
    /// 指定したインデックス上のアイテムを削除します。
    /// </summary>
    /// <param name="index">削除するアイテムのインデックス</param>
    public void RemoveAtWithRedraw(int index) {
        //描画関係の保留
        ExtendedListView owner = View;
        if (owner != null) {
            owner.SuspendDrawing();
        }
        // An index out of range throws from the indexer before anything changes.
        RemoveItemAt(index);
        if (owner != null) {
            owner.ResumeDrawing();
        }
    }

    internal void RemoveItemAt(int index) {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        ListItem item = this[index];
        // Only items whose IsIndexed is true are taken out of the view before the list entry goes.
        if (this[index].IsIndexed && View != null) {
            item.RemoveFromView();
        }
        List.RemoveAt(index);
        // The parent is cleared after the removal, so the item no longer points at this
        // collection's owner.
        item.SetParent(null);
        // When the last child goes, the owner item gets RedrawRow.
        if (Count == 0 && View != null && OwnerItem != null) {
            OwnerItem.RedrawRow();
        }
        // When the tail item is removed, the new last item gets RedrawRow. For example, with 3
        // items, removing index 2 leaves Count 2 and calls RedrawRow on this[1].
        if (Count > 0 && View != null && index == Count) {
            this[index - 1].RedrawRow();
        }
        OnItemRemoved(new ChangedArgs(item, Status.Removed));
    }

    /// <summary>
    ///  指定したiListItemを現在の並び順における
    /// 挿入位置(見つからなかった場合は-1)を検索する
    /// </summary>
    private int FindInsertIndex(ListItem value) {
        if (View != null && View.InvokeRequired) {
            throw new Exception("Invoke required");
        }
        int intIndex =  - 1;
        // Appending skips the Contains and IsInView checks, so the same item can be added twice.
        if (!autoSort) {
            //ソート項目なしの場合は最後
            intIndex = Count;
        } else if (!Contains(value) && !IsInView(value)) {
            //今回の操作がListViewによって、通知された要素である場合の判定
            int i, resultType;
            // SortDirection reads the comparer's Order.
            switch (SortDirection) {
                case System.Windows.Forms.SortOrder.None:
                    //並び順に依存しない場合
                    intIndex = Count;
                    break;
                default:
                    // This is a linear scan for the first item that the new one does not sort
                    // after. Example, ascending: with "A" and "C" held, inserting "B" gives index
                    // 1, and inserting "C" also gives index 1, before the existing "C".
                    for (i = 0; i < Count; i++) {
                        resultType = comparer.Compare(value, this[i]);
                        if (resultType <= 0) {
                            intIndex = i;
                            break;
                        }
                    }
                    // If no item qualifies, the new one goes at the end. Example: inserting "D"
                    // after "A" and "C" gives index 2.
                    intIndex = intIndex ==  - 1 ? Count : intIndex;
                    break;
            }
        }
        return intIndex;
    }
}
}
