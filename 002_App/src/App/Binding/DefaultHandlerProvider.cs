/*
 * Supplies the settings binder with handlers for types that are not stored as one plain value:
 * Point, Size, SizeF, Font, Color and the page settings of a print document. Each handler turns
 * its value into one or more simple entries under the given key through the owning binder's
 * WriteValueS and ReadValueS. Each handler reads those entries back with the caller's value as the
 * fallback. Every WriteValue compares the value with the passed default and, when they match,
 * clears its entries instead of writing, so the store keeps only what differs from the default.
 * CreateHandlers builds a set of handlers bound to one binder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App.Binding;

namespace App.Binding
{
    internal class DefaultHandlerProvider : IHandlerProvider
    {
        /// <summary>
        /// Keeps a point as two integer entries, one for each coordinate.
        /// </summary>
        class PointHandler : SettingsBinder.TypeHandler
        {
            /// <summary>
            /// WriteValue, ReadValue and the clearing step all build their entry names from these
            /// suffixes, so renaming one would stop reading back what was stored under the old
            /// name.
            /// </summary>
            const string XSuffix = "_X";
            const string YSuffix = "_Y";

            public PointHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// The two coordinates go under the key with the suffixes, e.g. "Location_X".
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                Point point = (Point)value;
                // A value equal to the default removes both coordinate entries, so a later
                // ReadValue falls back to the default for each. With dvalue null no comparison is
                // made and the value is always written.
                if (dvalue != null && point == (Point)dvalue)
                {
                    Owner.ClearValue(key + XSuffix);
                    Owner.ClearValue(key + YSuffix);
                    return;
                }
                // Each coordinate is written as its own integer entry, with no default passed to
                // the binder.
                Owner.WriteValueS<object>(key + XSuffix, point.X, null);
                Owner.WriteValueS<object>(key + YSuffix, point.Y, null);
            }

            public override object ReadValue(string key, object defvalue)
            {
                // defvalue must be a Point, because casting null or another type throws; it
                // supplies the fallback for each coordinate.
                Point point = (Point)defvalue;
                // Each coordinate falls back on its own. With stored X 10, no Y entry and default
                // (0, 5), the result is (10, 5).
                return new Point(Owner.ReadValueS<int>(key + XSuffix, point.X), Owner.ReadValueS<int>(key + YSuffix, point.Y));
            }

            public override bool Accepts(object value)
            {
                // Only an exact Point matches, and value must not be null because GetType is
                // called on it.
                return value.GetType() == typeof(Point);
            }

            public override bool AcceptsType(Type type)
            {
                return (type == typeof(Point));
            }

            protected override object DefaultValue
            {
                get { return Point.Empty; }
            }
        }

        /// <summary>
        /// Keeps a size as one "width,height" text entry.
        /// </summary>
        class SizeHandler : SettingsBinder.TypeHandler
        {
            public SizeHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Compares width and height one by one, which decides whether WriteValue stores or
            /// clears.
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
            /// Stored as "width,height".
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                Size size = (Size)value;
                // A size equal to the default removes the single entry, so ReadValue then returns
                // the caller's default.
                if (dvalue != null && AreEqual(size, (Size)dvalue))
                {
                    Owner.ClearValue(key);
                    return;
                }
                Owner.WriteValueS<string>(key, size.Width + "," + size.Height, null);
            }

            public override object ReadValue(string key, object defvalue)
            {
                // A missing entry reads as the empty string. Split turns that into one empty part,
                // so the check below returns defvalue.
                string[] parts = Owner.ReadValueS<string>(key, string.Empty).Split(',');
                int width, height;
                // Anything other than exactly two integers falls back. "640,480" gives Size(640,
                // 480), while "640", "640,480,1" or "a,480" gives defvalue.
                if (parts.Length != 2 || !int.TryParse(parts[0], out width) || !int.TryParse(parts[1], out height))
                    return defvalue;
                return new Size(width, height);
            }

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

        /// <summary>
        /// Keeps a floating-point size as one text entry, formatted the same way on every machine.
        /// </summary>
        class SizeFHandler : SettingsBinder.TypeHandler
        {
            public SizeFHandler(SettingsBinder binder)
                : base(binder)
            { }

            bool AreEqual(SizeF left, SizeF right)
            {
                if (left.Width != right.Width)
                    return false;

                if (left.Height != right.Height)
                    return false;

                return true;
            }

            /// <summary>
            /// Stored as "width,height" in the invariant culture.
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                SizeF size = (SizeF)value;
                if (dvalue != null && AreEqual(size, (SizeF)dvalue))
                {
                    Owner.ClearValue(key);
                    return;
                }
                // The invariant culture writes a dot as the decimal point, for example "1.5,2". A
                // culture with a comma decimal mark would give "1,5,2", which splits into three
                // parts and could not be read back.
                Owner.WriteValueS<string>(key, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", size.Width, size.Height), null);
            }

            public override object ReadValue(string key, object defvalue)
            {
                string[] parts = Owner.ReadValueS<string>(key, string.Empty).Split(',');
                float width, height;
                // Parsing uses the same invariant culture as WriteValue, so "1.5,2" reads as
                // SizeF(1.5, 2) on any machine. Any other shape returns defvalue.
                if (parts.Length != 2
                    || !float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width)
                    || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out height))
                    return defvalue;
                return new SizeF(width, height);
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

        /// <summary>
        /// Keeps a font as one text entry made by FontConverter.
        /// </summary>
        class FontHandler : SettingsBinder.TypeHandler
        {
            public FontHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Only family name, size and style are compared. Two fonts that differ only in unit or
            /// character set count as equal, so such a change is cleared rather than stored.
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

            /// <summary>
            /// Stored as the font converter's invariant text, e.g. "MS UI Gothic, 9pt".
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                if (dvalue != null && AreEqual((Font)value, (Font)dvalue))
                {
                    Owner.ClearValue(key);
                    return;
                }
                // The converter's invariant text covers the whole font, so the entry does not
                // depend on the current culture.
                Owner.WriteValueS<string>(key, new FontConverter().ConvertToInvariantString(value), null);
            }

            public override object ReadValue(string key, object defvalue)
            {
                string text = Owner.ReadValueS<string>(key, string.Empty);
                // An empty or missing entry returns defvalue without calling the converter.
                if (text.Length == 0)
                    return defvalue;
                return new FontConverter().ConvertFromInvariantString(text);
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
            /// One static font is shared by all FontHandler instances as their DefaultValue.
            /// </summary>
            private static Font defaultFont =
                new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
        }

        /// <summary>
        /// Keeps the margins, orientation and paper kind of a print document's default page
        /// settings in three entries.
        /// </summary>
        class PrintDocumentHandler : SettingsBinder.TypeHandler
        {
            public PrintDocumentHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Equality covers the four margins, the orientation and the paper kind, which are also
            /// the only settings WriteValue stores.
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

            /// <summary>
            /// The compared page settings go under the key with suffixes; the paper is kept by its
            /// kind.
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                // value must be a PrintDocument; only its DefaultPageSettings are read.
                System.Drawing.Printing.PageSettings page = ((System.Drawing.Printing.PrintDocument)value).DefaultPageSettings;
                // When the document equals the default, all three entries are cleared together.
                // ReadValue then leaves each setting as it is on the given document.
                if (dvalue != null && AreEqual((System.Drawing.Printing.PrintDocument)value, (System.Drawing.Printing.PrintDocument)dvalue))
                {
                    Owner.ClearValue(key + "_Margins");
                    Owner.ClearValue(key + "_Landscape");
                    Owner.ClearValue(key + "_PaperKind");
                    return;
                }
                // Margins are joined as "left,top,right,bottom"; ReadValue reorders them for the
                // Margins constructor.
                Owner.WriteValueS<string>(key + "_Margins", string.Format("{0},{1},{2},{3}", page.Margins.Left, page.Margins.Top, page.Margins.Right, page.Margins.Bottom), null);
                Owner.WriteValueS<object>(key + "_Landscape", page.Landscape, null);
                // The paper kind is stored as its integer enum value, not as the paper's name or
                // size.
                Owner.WriteValueS<object>(key + "_PaperKind", (int)page.PaperSize.Kind, null);
            }

            /// <summary>
            /// Reads into the given document, which is returned.
            /// </summary>
            public override object ReadValue(string key, object defvalue)
            {
                // defvalue must be a non-null PrintDocument, because its page settings are changed
                // in place and the same object is returned.
                System.Drawing.Printing.PageSettings page = ((System.Drawing.Printing.PrintDocument)defvalue).DefaultPageSettings;
                string[] margins = Owner.ReadValueS<string>(key + "_Margins", string.Empty).Split(',');
                // Margins are set only when exactly four parts are present, which also skips a
                // missing entry. Indexes 0, 2, 1, 3 map the stored left,top,right,bottom to the
                // constructor's left,right,top,bottom, so "10,20,30,40" gives left 10, right 30,
                // top 20, bottom 40. A part that is not an integer makes int.Parse throw.
                if (margins.Length == 4)
                    page.Margins = new System.Drawing.Printing.Margins(int.Parse(margins[0]), int.Parse(margins[2]), int.Parse(margins[1]), int.Parse(margins[3]));
                // A missing entry falls back to the document's current value, so that setting
                // stays unchanged.
                page.Landscape = Owner.ReadValueS<bool>(key + "_Landscape", page.Landscape);
                int kind = Owner.ReadValueS<int>(key + "_PaperKind", (int)page.PaperSize.Kind);
                // The paper is chosen by kind among the printer's paper sizes. The loop has no
                // break, so the last match wins; with no match the current paper stays.
                foreach (System.Drawing.Printing.PaperSize paper in page.PrinterSettings.PaperSizes)
                {
                    if ((int)paper.Kind == kind)
                        page.PaperSize = paper;
                }
                return defvalue;
            }

            public override bool Accepts(object value)
            {
                return value is System.Drawing.Printing.PrintDocument;
            }

            /// <summary>
            /// This handler never matches by declared type, only through Accepts on an instance.
            /// Because Accepts uses is, derived document types match too.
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

        /// <summary>
        /// Keeps a colour as one text entry.
        /// </summary>
        class ColorHandler : SettingsBinder.TypeHandler
        {
            public ColorHandler(SettingsBinder binder)
                : base(binder)
            { }

            /// <summary>
            /// Stored in HTML form: a colour name such as "Blue" or "window", or "#RRGGBB".
            /// </summary>
            public override void WriteValue(string key, object value, object dvalue)
            {
                // A colour equal to the default by Color.Equals clears the entry instead of
                // writing it.
                if (dvalue != null && value.Equals(dvalue))
                {
                    Owner.ClearValue(key);
                    return;
                }
                Owner.WriteValueS<string>(key, ColorTranslator.ToHtml((Color)value), null);
            }

            public override object ReadValue(string key, object defvalue)
            {
                string text = Owner.ReadValueS<string>(key, string.Empty);
                // Empty text means no entry, and defvalue is returned without calling FromHtml.
                if (text.Length == 0)
                    return defvalue;
                return ColorTranslator.FromHtml(text);
            }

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
        /// Each call creates new handler instances bound to the given binder, so no handler is
        /// shared between binders.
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
