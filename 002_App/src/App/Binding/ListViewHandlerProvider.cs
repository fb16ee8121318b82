/*
 * Supplies two settings handlers that save and restore list view column widths.
 * DefaultListViewHandler accepts any list view and passes its Columns collection to the binder
 * under the same key. ColumnHeaderHandler accepts that collection and stores one width per column
 * as a string array. Reading follows the same path but changes the existing columns in place
 * rather than creating new objects, so both handlers return the object they were given.
 */
using System;
using System.Windows.Forms;

namespace App.Binding
{
    internal class ListViewHandlerProvider : IHandlerProvider
    {
        public SettingsBinder.TypeHandler[] CreateHandlers(SettingsBinder binder)
        {
            return new SettingsBinder.TypeHandler[]
                { 
                    new DefaultListViewHandler(binder),
                    new ColumnHeaderHandler(binder),
                };
        }

        /// <summary>
        /// A list view (of any derived type) is kept by its columns.
        /// </summary>
        class DefaultListViewHandler : SettingsBinder.TypeHandler
        {
            public DefaultListViewHandler(SettingsBinder binder)
                : base(binder)
            { }

            public override void WriteValue(string key, object value, object dvalue)
            {
                // No comparison with dvalue is made, so the columns are written every time.
                Owner.WriteValueS<object>(key, ((ListView)value).Columns, null);
            }

            /// <summary>
            /// Reads into the given list view, which is returned.
            /// </summary>
            public override object ReadValue(string key, object defvalue)
            {
                // The result of this read is discarded. Any change reaches the list view only
                // through its existing Columns collection, which is passed as the default.
                Owner.ReadValueS<ListView.ColumnHeaderCollection>(key, ((ListView)defvalue).Columns);
                return defvalue;
            }

            public override bool Accepts(object value)
            {
                return (value is ListView);
            }

            public override bool AcceptsType(Type type)
            {
                // IsAssignableFrom lets a declared type derived from ListView match as well.
                return typeof(ListView).IsAssignableFrom(type);
            }

            protected override object DefaultValue
            {
                get { return null; }
            }
        }

        class ColumnHeaderHandler : SettingsBinder.TypeHandler
        {
            public ColumnHeaderHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// The column widths, in column order, as a string array.
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                ListView.ColumnHeaderCollection columns = (ListView.ColumnHeaderCollection)value;
                // Widths are stored as text, one per column in index order. Three columns of 100,
                // 80 and 200 pixels give {"100","80","200"}.
                string[] widths = new string[columns.Count];
                for (int i = 0; i < widths.Length; i++)
                {
                    widths[i] = columns[i].Width.ToString();
                }
                Owner.WriteValueS<object>(key, widths, null);
            }

            /// <summary>
            /// Sets the stored widths on the given columns, which are returned.
            /// </summary>
            public override object ReadValue(string key, object defvalue)
            {
                ListView.ColumnHeaderCollection columns = (ListView.ColumnHeaderCollection)defvalue;
                string[] widths = Owner.ReadValueS<string[]>(key, new string[0]);
                // Only positions present in both the stored array and the column list are used.
                // Text that is not an integer leaves that column as it is, so stored
                // {"100","x","80"} on two columns sets column 0 to 100 and leaves column 1
                // unchanged.
                for (int i = 0; i < widths.Length && i < columns.Count; i++)
                {
                    int width;
                    if (int.TryParse(widths[i], out width))
                    {
                        columns[i].Width = width;
                    }
                }
                return defvalue;
            }

            public override bool Accepts(object value)
            {
                return (value is ListView.ColumnHeaderCollection);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(ListView.ColumnHeaderCollection));
            }

            protected override object DefaultValue
            {
                get { return null; }
            }
        }
    }
}
