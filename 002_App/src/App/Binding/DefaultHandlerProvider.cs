using System;
using System.Drawing;
using System.Windows.Forms;

using App.Binding;

namespace App.Binding
{
    /// <summary>
    /// Supplies the type handlers the settings binder uses for common drawing types; the array
    /// order in CreateHandlers is the order they are listed to the binder.
    /// </summary>
    internal class DefaultHandlerProvider : IHandlerProvider
    {
        class PointHandler : SettingsBinder.TypeHandler
        {
            const string XSuffix = "_X";
            const string YSuffix = "_Y";

            public PointHandler(SettingsBinder binder)
                : base(binder)
            { }
        }

        class SizeHandler : SettingsBinder.TypeHandler
        {
            public SizeHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Compares field by field; two Size.Empty values compare equal.
            /// </summary>
            bool AreEqual(Size left, Size right)
            {
                if (left.Width != right.Width)
                    return false;

                if (left.Height != right.Height)
                    return false;

                return true;
            }

            /// <summary>
            /// GetType equality, not "is", so only an exact Size matches; a null value would throw
            /// here.
            /// </summary>
            public override bool Accepts(object value)
            {
                return value.GetType() == typeof(Size);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(Size));
            }

            protected override object DefaultValue
            {
                get { return Size.Empty; }
            }
        }

        class SizeFHandler : SettingsBinder.TypeHandler
        {
            public SizeFHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Exact float comparison, so 1.0f and 0.99999f count as different.
            /// </summary>
            bool AreEqual(SizeF left, SizeF right)
            {
                if (left.Width != right.Width)
                    return false;

                if (left.Height != right.Height)
                    return false;

                return true;
            }

            public override bool Accepts(object value)
            {
                return value.GetType() == typeof(SizeF);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(SizeF));
            }

            protected override object DefaultValue
            {
                get { return SizeF.Empty; }
            }
        }

        class FontHandler : SettingsBinder.TypeHandler
        {
            public FontHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Only family name, size and style count; unit and character set are ignored, so two
            /// fonts differing only in those compare equal.
            /// </summary>
            bool AreEqual(Font left, Font right)
            {
                if (left.FontFamily.Name != right.FontFamily.Name)
                    return false;

                if (left.Size != right.Size)
                    return false;

                if (left.Style != right.Style)
                    return false;

                return true;
            }

            public override bool Accepts(object value)
            {
                return value.GetType() == typeof(Font);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(Font));
            }

            protected override object DefaultValue
            {
                get { return defaultFont; }
            }

            /// <summary>
            /// Created once and shared by every FontHandler; the last argument is the GDI character
            /// set passed to the Font constructor.
            /// </summary>
            private static Font defaultFont =
                new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
        }

        class PrintDocumentHandler : SettingsBinder.TypeHandler
        {
            public PrintDocumentHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Only margins, orientation and paper kind count; printer name and other page settings
            /// are ignored.
            /// </summary>
            bool AreEqual(System.Drawing.Printing.PrintDocument left, System.Drawing.Printing.PrintDocument right)
            {
                if (left.DefaultPageSettings.Margins.Left != right.DefaultPageSettings.Margins.Left)
                    return false;

                if (left.DefaultPageSettings.Margins.Top != right.DefaultPageSettings.Margins.Top)
                    return false;

                if (left.DefaultPageSettings.Margins.Right != right.DefaultPageSettings.Margins.Right)
                    return false;

                if (left.DefaultPageSettings.Margins.Bottom != right.DefaultPageSettings.Margins.Bottom)
                    return false;

                if (left.DefaultPageSettings.Landscape != right.DefaultPageSettings.Landscape)
                    return false;

                if (left.DefaultPageSettings.PaperSize.Kind != right.DefaultPageSettings.PaperSize.Kind)
                    return false;

                return true;
            }

            public override bool Accepts(object value)
            {
                // Uses "is", so subclasses of PrintDocument are also accepted, unlike the
                // exact-type checks in the other handlers.
                return value is System.Drawing.Printing.PrintDocument;
            }

            /// <summary>
            /// Returns false for every type, so this handler is picked only by an existing value
            /// through Accepts, never by declared type.
            /// </summary>
            public override bool AcceptsType(Type type)
            {
                return false;
            }

            protected override object DefaultValue
            {
                get { return null; }
            }
        }

        class ColorHandler : SettingsBinder.TypeHandler
        {
            public ColorHandler(SettingsBinder binder)
                : base(binder)
            { }

            public override bool Accepts(object value)
            {
                return value.GetType() == typeof(Color);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(Color));
            }

            protected override object DefaultValue
            {
                get { return Color.Black; }
            }
        }

        /// <summary>
        /// A new set of handler instances is built for each binder passed in.
        /// </summary>
        public SettingsBinder.TypeHandler[] CreateHandlers(SettingsBinder binder)
        {
            return new SettingsBinder.TypeHandler[]
                { 
                    new SizeHandler(binder),
                    new SizeFHandler(binder),
                    new FontHandler(binder),
                    new PrintDocumentHandler(binder),
                    new ColorHandler(binder),
                    new PointHandler(binder),
                };
        }
    }
}
