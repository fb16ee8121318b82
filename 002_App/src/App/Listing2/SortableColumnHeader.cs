/*
 * A column header that sets its caption, width and alignment from its column kind and compares
 * cell texts for sorting: the size column numerically, every other column as strings. Static
 * arrays hold the column kinds to show. They are chosen from the forward status setting when the
 * type is first used, and again whenever SelectColumnSets is called. ParseColumns reads a saved
 * comma list of kind numbers, and CreateColumns turns kinds into headers.
 */
using System.Windows.Forms;
using System;
using System.Collections;

namespace App.Listing2 {
  class SortableColumnHeader : 
      ColumnHeader, IComparer {
    public readonly Priority ColumnKind;
    private CompareHandler Cmp;
    public static Priority[] VisibleColumns;
    public static Priority[] DetailColumns;

    public SortableColumnHeader(Priority ci)
        :
      base(
    ) {
      // The name, date, attribute and auto columns keep this string comparison; only the size
      // column replaces it.
      this.Cmp = this.CompareNames;
      this.ColumnKind = ci;
      // A kind not listed below gets no caption and the default width.
      switch (ci) {
      case Priority._name: {
          this.Text = "名称";
          this.Width = 200;
          break;
        }
      case Priority._size: {
          this.Text = "サイズ";
          this.Width = 80;
          this.TextAlign = HorizontalAlignment.Right;
          this.Cmp = this.CompareSizes;
          break;
        }
      case Priority._date: {
          this.Text = "更新日時";
          this.Width = 130;
          this.TextAlign = HorizontalAlignment.Center;
          break;
        }
      case Priority._attr: {
          this.Text = "属性";
          this.Width = 100;
          this.TextAlign = HorizontalAlignment.Center;
          break;
        }
      case Priority._auto: {
          this.Text = "自動";
          this.Width = 48;
          this.TextAlign = HorizontalAlignment.Center;
          break;
        }
      }
    }
    /// <summary>
    /// This runs before the type is first used, so the arrays reflect the setting at that moment. A
    /// later change needs an explicit SelectColumnSets call.
    /// </summary>
    static SortableColumnHeader() {
      SortableColumnHeader.SelectColumnSets(
          App.Config.AppContext.Settings.ForwardStatusColumn
      );
    }

    /// <summary>
    /// Creates View Arrays from the ForwardStatusColumn setting.
    /// </summary>
    public static void SelectColumnSets(
        bool p_forwardStatusColumn) {
      // Index 0 of every array is left as default(Priority); the other indices are filled here,
      // and the auto column is added only when the forward status column is on.
      if (p_forwardStatusColumn) {
        VisibleColumns = new Priority[4];
        VisibleColumns[1] = /* Filesize */ Priority._size;
        VisibleColumns[2] = /* Update Date and Time */ Priority._date;
        VisibleColumns[3] = /* Auto */ Priority._auto;

        DetailColumns = new Priority[5];
        DetailColumns[1] = /* Filesize */ Priority._size;
        DetailColumns[2] = /* Update Date and Time */ Priority._date;
        DetailColumns[3] = /* Attribute */ Priority._attr;
        DetailColumns[4] = /* Auto */ Priority._auto;

      } else {
        VisibleColumns = new Priority[3];
        VisibleColumns[1] = /* Filesize */ Priority._size;
        VisibleColumns[2] = /* Update Date and Time */ Priority._date;

        DetailColumns = new Priority[4];
        DetailColumns[1] = /* Filesize */ Priority._size;
        DetailColumns[2] = /* Update Date and Time */ Priority._date;
        DetailColumns[3] = /* Attribute */ Priority._attr;
      }
    }

    /// <summary>
    /// Creates Columns from array of ColumnIndex.
    /// </summary>
    public static SortableColumnHeader[] CreateColumns(
        Priority[] p_indices) {
      SortableColumnHeader[] cols = new
          SortableColumnHeader[p_indices.Length];
      
      // One header is created per kind, in array order, so a kind that appears twice gets two
      // headers.
      for (int i = 0;
          i < p_indices.Length;
          i++) {
        cols[i] = 
            new SortableColumnHeader(p_indices[i]);
      }
      return cols;
    }

    public static Priority[] ParseColumns(
        string p_cols,
        Priority[] p_defaultCols) {
      // An empty string returns the default array itself, not a copy.
      if (p_cols.Length == 0) {
        return p_defaultCols;
      }
      string[] temp_str_array =
          p_cols.Split(',');

      Priority[] cols = new
          Priority[temp_str_array.Length];
      for (int i = 0;
          i < temp_str_array.Length;
          i++) {
        // Example: "0,1,3" gives kinds 0, 1 and 3 in that order. int.Parse allows surrounding
        // spaces but throws on other text, and numbers outside the enum are kept as they are.
        cols[i] = (Priority)
            int.Parse(
            temp_str_array[i]);
      }
      return cols;
    }
    public int Compare(object x, object y) {
      return this.Cmp(x, y);
    }
    public int CompareSizes(object a, object b) {
      // Thousands separators and the KB suffix are stripped, so "1,024KB" becomes 1024 and sorts
      // above "12KB". An empty cell counts as 0.
      string lhs = ((string)a).Replace(",", string.Empty).Replace("KB", string.Empty);
      string rhs = ((string)b).Replace(",", string.Empty).Replace("KB", string.Empty);
      long    x = (lhs.Length != 0) ? long.Parse(lhs) : 0;
      long y = (rhs.Length != 0) ? long.Parse(rhs) : 0;
      return x.CompareTo(y);
    }
    public int CompareNames(object x, object y) {
      // string.CompareTo(object) compares using the current culture and needs y to be a string.
      return ((string)x).CompareTo(y);
    }

    private delegate int CompareHandler(
        object a,
        object b);
  }
}
