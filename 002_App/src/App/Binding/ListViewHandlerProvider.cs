using System;
using System.Windows.Forms;

namespace App.Binding
{
    /// <summary>
    /// Supplies the handlers for list views and their column header collections.
    /// </summary>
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
        /// Overrides nothing, so it keeps whatever the base TypeHandler matches.
        /// </summary>
        class DefaultListViewHandler : SettingsBinder.TypeHandler
        {
            public DefaultListViewHandler(SettingsBinder binder)
                : base(binder)
            { }
        }

        class ColumnHeaderHandler : SettingsBinder.TypeHandler
        {
            public ColumnHeaderHandler(SettingsBinder binder)
                : base(binder)
            { }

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
