/*
 * Sorts list view rows that can be either local or server entries. Each pair of rows goes to the
 * comparer for its kind. Order and Column are pushed to both comparers, so the two always sort by
 * the same column and direction.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using App.Items;

namespace App.Listing2 {
  /// <summary>
  /// Comparers !
  /// </summary>
  partial class ColumnSorter : ISortSettings {
    private SortOrder sortOrder;
    private SortKind sortKind;
    private LocalEntryComparer localComparer;
    private RemoteEntryComparer remoteComparer;

    /// <summary>
    /// The order of both comparers.
    /// </summary>
    public SortOrder Order {
      get { return this.sortOrder; }
      set {
        this.sortOrder = value;
        this.localComparer.Order = value;
        this.remoteComparer.Order = value;
      }
    }

    /// <summary>
    /// The column to sort by, as a SortKind (0 name, 1 size, 2 date, 3 attribute).
    /// </summary>
    public int Column {
      get { return (int)this.sortKind; }
      // The int is cast without a range check. A value outside the enum is stored and returned by
      // the getter, while both comparers keep their previous criterion.
      set {
        this.sortKind = (SortKind)value;
        this.localComparer.SortBy = this.sortKind;
        this.remoteComparer.SortBy = this.sortKind;
      }
    }

    /// <summary>
    /// Compares two rows: local rows with the local comparer, server rows with the remote one.
    /// </summary>
    public int Compare(object x, object y) {
      // Only x is tested, so both arguments must be of the same kind, and both must be ListItem
      // rows for the casts.
      if (x is App.Entries.FileEntryNode) {
        return this.localComparer.Compare((ListItem)x, (ListItem)y);
      }
      return this.remoteComparer.Compare((ListItem)x, (ListItem)y);
    }

    public ColumnSorter() {
      this.localComparer = new LocalEntryComparer();
      this.remoteComparer = new RemoteEntryComparer();
      // Only the field is set here. ComparerBase's constructor already sets both comparers to
      // ascending and by name.
      this.sortOrder = SortOrder.Ascending;
      this.remoteComparer.SortBy = SortKind.ByName;
    }

    public enum SortKind {
      ByName, BySize, ByDate, ByAttribute,
    }
    /// <summary>
    /// Holds the chosen criterion as a delegate and the direction as +1 or -1.
    /// </summary>
    public abstract class ComparerBase<T> : IComparer<ListItem> {
      protected CompareDelegate Comparer;
      protected int Direction;
      public SortOrder Order {
        set {
          switch (value) {
          // None sorts the same as Ascending.
          case SortOrder.None:
          case SortOrder.Ascending:
            this.Direction = 1;
            break;
          case SortOrder.Descending:
            this.Direction = -1;
            break;
          }
        }
      }
      public SortKind SortBy {
        set {
          switch (value) {
          case SortKind.ByName:
            this.Comparer =
                this.CompareByName;
            break;
          case SortKind.BySize:
            this.Comparer =
                this.CompareBySize;
            break;
          case SortKind.ByDate:
            this.Comparer =
                this.CompareByDate;
            break;
          case SortKind.ByAttribute:
            this.Comparer =
                this.CompareByAttribute;
            break;
          }
        }
      }
      public ComparerBase() {
        this.Direction = 1;
        this.Comparer
            = this.CompareByName;
      }
      public abstract int Compare(
          ListItem x,
          ListItem y);
      protected abstract int CompareByName(
          T x,
          T y);
      protected abstract int CompareBySize(
          T x,
          T y);
      protected abstract int CompareByDate(
          T x,
          T y);
      protected abstract int CompareByAttribute(
          T x,
          T y);

      protected delegate int
          CompareDelegate(T x, T y);
    }
  }
}
