/*
 * Drives a hidden Word.Application COM server through late-bound InvokeMember calls to build one
 * document and save it to disk. New starts the server through Bind, adds a document from an
 * optional template and returns null if that document cannot be added. Callers then write at the
 * current selection with the typing, paragraph, table, image and RTF methods, each of which
 * re-reads Selection from the active window rather than caching it. Tables are filled cell by cell
 * and styled by the static border, shading and width helpers. Save writes the file, and Dispose
 * closes the document without saving and quits the server.
 */
namespace Zaldaren.Runtime.Remoting
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using global::Zaldaren;
    using global::Zaldaren.IO;
    using global::Zaldaren.Windows.Forms;

    /// <summary>
    /// Holds one application object and one document. Instances come only from New because the
    /// constructor is private, and each instance must be disposed so that the server is quit.
    /// </summary>
    public sealed class Word : IDisposable
    {
        /// <summary>
        /// Passed for optional COM arguments that are left at their default, as in the
        /// Documents.Add call in New.
        /// </summary>
        private static readonly object missing = Missing.Value;

        /// <summary>
        /// Late-bound application object set by Bind and cleared by Close; every member that
        /// reaches ActiveWindow, Selection or Documents depends on it.
        /// </summary>
        private object app;

        /// <summary>
        /// Document created by New; Styles, DocTables, DocParagraphs, Bookmarks, Save and Document
        /// read it, so they depend on New having set it.
        /// </summary>
        private object doc;

        /// <summary>
        /// Clipboard snapshot that Close restores and clears when it is non-null.
        /// </summary>
        private ClipboardState clipstate;

        /// <summary>
        /// Private so that construction goes through New; Bind throws WordNotInstalledException
        /// when the server cannot be started, so no half-built instance escapes.
        /// </summary>
        private Word()
        {
            this.Bind();
        }

        /// <summary>
        /// Passed as int for the autofit argument of Tables.Add in AddTable; by declaration order
        /// AutoFitFixed is 0, AutoFitContent 1 and AutoFitWindow 2.
        /// </summary>
        public enum AutoFitBehavior
        {
            AutoFitFixed,
            AutoFitContent,
            AutoFitWindow,
        }

        /// <summary>
        /// Line widths passed as int to a border's LineWidth by SetBorderVisibility. Each value is
        /// eight times the width in its name read as hundredths of a point, e.g. wdLineWidth150pt
        /// is 1.5 × 8 = 12.
        /// </summary>
        public enum BoderLineWidth
        {
            wdLineWidth025pt = 2,
            wdLineWidth050pt = 4,
            wdLineWidth075pt = 6,
            wdLineWidth100pt = 8,
            wdLineWidth150pt = 12,
            wdLineWidth225pt = 18,
            wdLineWidth300pt = 24,
            wdLineWidth450pt = 36,
            wdLineWidth600pt = 48,
        }

        /// <summary>
        /// Negative indexes passed to Borders.Item by SetBorderVisibility; SetTableBorders uses
        /// only the top, left, bottom, right and horizontal entries.
        /// </summary>
        public enum BordersEnum
        {
            wdBorderBottom = -3,
            wdBorderDiagonalDown = -7,
            wdBorderDiagonalUp = -8,
            wdBorderHorizontal = -5,
            wdBorderLeft = -2,
            wdBorderRight = -4,
            wdBorderTop = -1,
            wdBorderVertical = -6,
        }

        /// <summary>
        /// Passed as int for the table-behavior argument of Tables.Add; Word8TableBehavior is 0 and
        /// Word9TableBehavior is 1.
        /// </summary>
        public enum DefaultTableBehavior
        {
            Word8TableBehavior,
            Word9TableBehavior,
        }
        
        /// <summary>
        /// Each read goes back to the application, so the window returned is whatever is active at
        /// the moment of the call.
        /// </summary>
        public object ActiveWindow
        {
            get { return this.app.GetType().InvokeMember("ActiveWindow", BindingFlags.GetProperty, null, this.app, null); }
        }

        /// <summary>
        /// Resolved fresh on every access through ActiveWindow; View and SeekView are built on top
        /// of it.
        /// </summary>
        public object ActivePane
        {
            get
            {
                var aw = this.ActiveWindow;
                return aw.GetType().InvokeMember("ActivePane", BindingFlags.GetProperty, null, aw, null);
            }
        }

        /// <summary>
        /// Read from the application rather than from the stored doc field.
        /// </summary>
        public object ActiveDocument => this.app.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, null, this.app, null);

        public object View
        {
            get
            {
                var ap = this.ActivePane;
                return ap.GetType().InvokeMember("View", BindingFlags.GetProperty, null, ap, null);
            }
        }
        /// <summary>
        /// The getter casts the number returned by the view to WordSeek; the setter sends the enum
        /// as int, so only the values declared in WordSeek round-trip as named members.
        /// </summary>
        public WordSeek SeekView
        {
            get
            {
                var view = this.View;
                return (WordSeek)view.GetType().InvokeMember("SeekView", BindingFlags.GetProperty, null, view, null);
            }

            set
            {
                var view = this.View;
                view.GetType().InvokeMember("SeekView", BindingFlags.SetProperty, null, view, new object[] { (int)value });
            }
        }

        /// <summary>
        /// Fetched from ActiveWindow on every access, so methods read it once into a local and
        /// reuse that local for all their calls.
        /// </summary>
        public object Selection
        {
            get
            {
                var window = this.ActiveWindow;
                return window.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, window, null);
            }
        }

        /// <summary>
        /// Styles collection of the document created by New.
        /// </summary>
        public object Styles => this.doc.GetType().InvokeMember("Styles", BindingFlags.GetProperty, null, this.doc, null);

        /// <summary>
        /// Single-argument overload; it goes through TypeTextNormal, so it resets style and font
        /// before typing.
        /// </summary>
        public void TypeText(string text)
        {
            TypeTextNormal(text);
        }

        /// <summary>
        /// Applies the Normal style, then sets Bold and Italic to 0 and Color to 0 on the
        /// selection's font, so text does not carry over formatting left by an earlier TypeTextBold
        /// or TypeTextItalic call. The font changes are skipped when Font comes back null, but the
        /// text is typed anyway.
        /// </summary>
        public void TypeTextNormal(string text)
        {
            var selection = Selection;
            selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
            var font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

            if (font != null)
            {
                font.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, font, new object[] { 0 });
                font.GetType().InvokeMember("Italic", BindingFlags.SetProperty, null, font, new object[] { 0 });
                font.GetType().InvokeMember("Color", BindingFlags.SetProperty, null, font, new object[] { 0 });
            }

            selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { text });
        }

        /// <summary>
        /// Same steps as TypeTextNormal except Bold is set to 1; Color is not written here.
        /// </summary>
        public void TypeTextBold(string text)
        {
            var selection = Selection;
            selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
            var font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

            if (font != null)
            {
                font.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, font, new object[] { 1 });
                font.GetType().InvokeMember("Italic", BindingFlags.SetProperty, null, font, new object[] { 0 });
            }

            selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { text });
        }

        /// <summary>
        /// Only Italic is set to 1; Bold and Color are not written, so they stay as they were after
        /// the Normal style was applied.
        /// </summary>
        public void TypeTextItalic(string text)
        {
            var selection = Selection;
            selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
            var font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

            if (font != null)
            {
                font.GetType().InvokeMember("Italic", BindingFlags.SetProperty, null, font, new object[] { 1 });
            }

            selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { text });
        }
        
        /// <summary>
        /// Types first and then centers through the Alignment property, which acts on the
        /// paragraphs of the selection holding the typed text.
        /// </summary>
        public void TypeTextCentered(string text)
        {
            var selection = Selection;
            selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
            selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { text });
            this.Alignment = WordParagraphAlignment.Center;
        }

        /// <summary>
        /// WordStyles.None, value 0, skips the style change so the text takes whatever style the
        /// selection already has.
        /// </summary>
        public void TypeText(string text, WordStyles style)
        {
            var selection = this.Selection;
            if (style != WordStyles.None)
            {
                var parameters = new object[] { (int)style };
                selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, parameters);
            }

            selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { text });
        }

        /// <summary>
        /// With prefixWithParagraph true a paragraph is added and a newline typed into it; with
        /// false the paragraph is added and selected but nothing is typed. In both cases the break
        /// is then inserted at the selection with break type 7.
        /// </summary>
        public void StartNewPage(bool prefixWithParagraph)
        {
            if (prefixWithParagraph)
            {
                this.NewParagraph();
            }
            else
            {
                this.NewParagraph(string.Empty);
            }

            var selection = this.Selection;
            selection.GetType().InvokeMember("InsertBreak", BindingFlags.InvokeMethod, null, selection, new object[] { 7 });
        }

        /// <summary>
        /// Defaults to typing a newline before the page break.
        /// </summary>
        public void StartNewPage()
        {
            this.StartNewPage(true);
        }

        /// <summary>
        /// Tables of the whole document; AddTable adds new tables through this collection.
        /// </summary>
        public object DocTables
        {
            get { return this.doc.GetType().InvokeMember("Tables", BindingFlags.GetProperty, null, this.doc, null); }
        }

        /// <summary>
        /// Tables inside the current selection only, as opposed to DocTables for the whole
        /// document.
        /// </summary>
        public object SelectionTables
        {
            get
            {
                var selection = this.Selection;
                return selection.GetType().InvokeMember("Tables", BindingFlags.GetProperty, null, selection, null);
            }
        }

        /// <summary>
        /// Returns null when Selection is null instead of throwing; AddTable passes this range to
        /// Tables.Add as the place for the new table.
        /// </summary>
        public object SelectionRange
        {
            get
            {
                var selection = this.Selection;
                if (selection != null)
                {
                    return selection.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, selection, null);                    
                }

                return null;
            }
        }

        /// <summary>
        /// Reads Range from any object that exposes one, such as the paragraph returned by
        /// Paragraphs.Add in NewParagraph.
        /// </summary>
        public static object GetRange(object getrangefrom)
        {
            return getrangefrom.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, getrangefrom, null);
        }

        /// <summary>
        /// Adds a table at the current selection range. Counts below 1 are raised to 1, so
        /// AddTable(0, 3) creates a 1 × 3 table. Returns null when the tables collection is null or
        /// when Add throws, so callers check the result before filling cells.
        /// </summary>
        public object AddTable(int rows, int columns, DefaultTableBehavior defaultTableBehavior = DefaultTableBehavior.Word8TableBehavior, AutoFitBehavior autoFitBehavior = AutoFitBehavior.AutoFitFixed)
        {
            var tables = this.DocTables;
            if (tables != null)
            {
                rows = Math.Max(rows, 1);
                columns = Math.Max(columns, 1);
                var parameters = new object[] { this.SelectionRange, rows, columns, (int)defaultTableBehavior, (int)autoFitBehavior };
                try
                {
                    return tables.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, tables, parameters);
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Selects the given object first because Paragraphs reads from the selection; the indent
        /// is then applied to the paragraphs of that new selection.
        /// </summary>
        public void SetIndent(object thisobject)
        {
            thisobject.GetType().InvokeMember("Select", BindingFlags.InvokeMethod, null, thisobject, null);
            var ps = this.Paragraphs;
            ps.GetType().InvokeMember("Indent", BindingFlags.InvokeMethod, null, ps, null);
        }

        /// <summary>
        /// Shorter overload with colorfirstrow true, isRtf false and centered false.
        /// </summary>
        public void AddValueToTable(object table, int cellx, int celly, string text, WordStyles style)
        {
            this.AddValueToTable(table, cellx, celly, text, style, true);
        }

        /// <summary>
        /// Writes one cell. cellx is passed first to Table.Cell, so it is the 1-based row and celly
        /// the 1-based column. When table is null the text is typed at the selection with the given
        /// style instead.
        /// </summary>
        public void AddValueToTable(object table, int cellx, int celly, string text, WordStyles style, bool colorfirstrow, bool isRtf = false, bool centered = false)
        {
            if (table != null)
            {
                var parameters = new object[] { cellx, celly };
                var cell = table.GetType().InvokeMember("Cell", BindingFlags.InvokeMethod, null, table, parameters);

                if (cell != null)
                {
                    var cellrange = cell.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, cell, null);
                    if (style != WordStyles.None)
                    {
                        parameters = new object[] { (int)style };
                        cellrange.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, cellrange, parameters);
                    }

                    // Header styling needs all three conditions: row 1, colorfirstrow set and no
                    // style given. It makes the font bold and sets its Color to 16777215; when a
                    // style is passed, row 1 gets only that style.
                    if (cellx == 1 & colorfirstrow && style == WordStyles.None)
                    {
                        var font = cellrange.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, cellrange, null);
                        if (font != null)
                        {
                            font.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, font, new object[] { 1 });
                            font.GetType().InvokeMember("Color", BindingFlags.SetProperty, null, font, new object[] { 16777215 });
                        }
                    }

                    // Playing with paragraph spacing
                    var cellp = cellrange.GetType().InvokeMember("Paragraphs", BindingFlags.GetProperty, null, cellrange, null);
                    // SpaceAfter is set to 0 for every cell's paragraphs, whatever the row.
                    if (cellp != null)
                    {                        
                        parameters = new object[] { 0 };
                        cellp.GetType().InvokeMember("SpaceAfter", BindingFlags.SetProperty, null, cellp, parameters);
                        // Alignment 1 is the same value as WordParagraphAlignment.Center.
                        if (centered)
                        {
                            cellp.GetType().InvokeMember("Alignment", BindingFlags.SetProperty, null, cellp, new object[] { 1 } );
                        }

                        // Only paragraphs in row 1 get KeepWithNext set; other rows are left as
                        // they are.
                        if (cellx == 1)
                        {
                            cellp.GetType().InvokeMember("KeepWithNext", BindingFlags.SetProperty, null, cellp, new object[] { -1 });
                        }
                    }

                    // RTF goes through AddRtf with the cell range as its target so the inserted
                    // file lands in this cell; plain text replaces the cell range's Text.
                    if (isRtf)
                    {
                        this.AddRtf(text, cellrange);
                    }
                    else
                    {
                        cellrange.GetType().InvokeMember("Text", BindingFlags.SetProperty, null, cellrange, new object[] { text });
                    }
                }
            }
            else
            {
                this.TypeText(text, style);
            }
        }

        /// <summary>
        /// Paragraphs of the current selection, not of the whole document; Alignment and SetIndent
        /// act on this collection.
        /// </summary>
        public object Paragraphs
        {
            get
            {
                var selection = this.Selection;
                return selection.GetType().InvokeMember("Paragraphs", BindingFlags.GetProperty, null, selection, null);
            }
        }

        /// <summary>
        /// A null range is ignored, so callers can pass a lookup result without checking it first.
        /// </summary>
        public static void SelectRange(object range)
        {
            if (range == null)
            {
                return;
            }

            range.GetType().InvokeMember("Select", BindingFlags.InvokeMethod, null, range, null);
        }

        /// <summary>
        /// Adds a paragraph and types a single newline into it.
        /// </summary>
        public void NewParagraph()
        {
            this.NewParagraph("\n");
        }

        /// <summary>
        /// Appends through the document's Paragraphs, selects the new paragraph's range and types
        /// newlines through TypeText, which resets style and font to Normal. A null or empty string
        /// leaves the new paragraph selected with nothing typed, which StartNewPage(false) relies
        /// on.
        /// </summary>
        public void NewParagraph(string newlines)
        {
            var paragraphs = this.DocParagraphs;
            var range = Word.GetRange(paragraphs.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, paragraphs, null));
            SelectRange(range);
            if (!string.IsNullOrEmpty(newlines))
            {
                this.TypeText(newlines);       
            }            
        }

        /// <summary>
        /// Paragraphs of the whole document, used by NewParagraph to add a paragraph.
        /// </summary>
        public object DocParagraphs => this.doc.GetType().InvokeMember("Paragraphs", BindingFlags.GetProperty, null, this.doc, null);

        /// <summary>
        /// Reads and writes the alignment of the selection's paragraphs; the getter casts the
        /// number returned to WordParagraphAlignment.
        /// </summary>
        public WordParagraphAlignment Alignment
        {
            get
            {
                var ps = this.Paragraphs;
                return (WordParagraphAlignment)ps.GetType().InvokeMember("Alignment", BindingFlags.GetProperty, null, ps, null);
            }

            set
            {
                var ps = this.Paragraphs;
                ps.GetType().InvokeMember("Alignment", BindingFlags.SetProperty, null, ps, new object[] { (int)value });                
            }
        }

        /// <summary>
        /// Bookmarks of the created document, looked up by name in SelectBookmark.
        /// </summary>
        public object Bookmarks => this.doc.GetType().InvokeMember("Bookmarks", BindingFlags.GetProperty, null, this.doc, null);

        /// <summary>
        /// Fetches one border by index, sets Visible to 1 or 0 and, only when visible, sets its
        /// LineWidth. A null borders object returns early and any exception is caught, so a border
        /// that cannot be fetched or changed leaves the table as it was without an error.
        /// </summary>
        public static void SetBorderVisibility(
            object borders,
            BordersEnum value,
            bool visible,
            BoderLineWidth linewith)
        {
            if (borders == null)
            {
                return;
            }

            try
            {
                // We don't use borders.item[BordersEnum.] as an enum value of -1 has different meanings depending on the context.
                var border = borders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, borders, new object[] { (int)value });
                if (border != null)
                {
                    border.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, border, new object[] { visible == true ? 1 : 0 }); // wdTrue wdFalse
                    if (visible == true)
                    {
                        border.GetType().InvokeMember("LineWidth", BindingFlags.SetProperty, null, border, new object[] { (int)linewith });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a fixed look: outer top, left, bottom and right borders at wdLineWidth150pt,
        /// inner horizontal lines at wdLineWidth100pt, first-row shading through SetTableShading,
        /// then a wdLineWidth150pt bottom border under the first row. Inner vertical lines are not
        /// touched.
        /// </summary>
        public static void SetTableBorders(object table)
        {
            if (table == null)
            {
                return;
            }

            var borders = table.GetType().InvokeMember("Borders", BindingFlags.GetProperty, null, table, null);

            ////top left bottom right (h) verical

            SetBorderVisibility(borders, Word.BordersEnum.wdBorderTop, true, Word.BoderLineWidth.wdLineWidth150pt);
            SetBorderVisibility(borders, Word.BordersEnum.wdBorderLeft, true, Word.BoderLineWidth.wdLineWidth150pt);
            SetBorderVisibility(borders, Word.BordersEnum.wdBorderBottom, true, Word.BoderLineWidth.wdLineWidth150pt);
            SetBorderVisibility(borders, Word.BordersEnum.wdBorderRight, true, Word.BoderLineWidth.wdLineWidth150pt);
            SetBorderVisibility(borders, Word.BordersEnum.wdBorderHorizontal, true, Word.BoderLineWidth.wdLineWidth100pt);

            SetTableShading(table);

            // Add a thicker border to the first row
            var rows = table.GetType().InvokeMember("Rows", BindingFlags.GetProperty, null, table, null);
            // When the table has no first row the thicker border is skipped, but the borders and
            // shading set above stay.
            var row = rows.GetType().InvokeMember("First", BindingFlags.GetProperty, null, rows, null);
            if (row != null)
            {
                borders = row.GetType().InvokeMember("Borders", BindingFlags.GetProperty, null, row, null);
                SetBorderVisibility(borders, Word.BordersEnum.wdBorderBottom, true, Word.BoderLineWidth.wdLineWidth150pt);
            }
        }

        /// <summary>
        /// Stops without error at the first null among rows, first row and shading; otherwise sets
        /// the first row's BackgroundPatternColorIndex to 16.
        /// </summary>
        private static void SetTableShading(object table)
        {
            if (table == null)
            {
                return;
            }

            var rows = table.GetType().InvokeMember("Rows", BindingFlags.GetProperty, null, table, null);
            if (rows == null)
            {
                return;
            }

            var row = rows.GetType().InvokeMember("First", BindingFlags.GetProperty, null, rows, null);
            if (row == null)
            {
                return;
            }

            var shades = row.GetType().InvokeMember("Shading", BindingFlags.GetProperty, null, row, null);
            if (shades == null)
            {
                return;
            }

            shades.GetType().InvokeMember("BackgroundPatternColorIndex", BindingFlags.SetProperty, null, shades, new object[] { 16 });
        }

        /// <summary>
        /// Sets widths for columns 1 to values.Length, multiplying each value by 72. For values {
        /// 1.5f, 2f } column 1 gets 108 and column 2 gets 144. A column whose Item call throws,
        /// such as when values has more entries than the table has columns, is skipped by the
        /// catch.
        /// </summary>
        public static void SetTableColumnWidths(object table, float[] values)
        {
            if (table == null || values == null || values.Length == 0)
            {
                return;
            }

            object cols;

            // Get the columns
            cols = table.GetType().InvokeMember("Columns", BindingFlags.GetProperty, null, table, null);

            if (cols == null)
            {
                return;
            }

            object col = null;
            for (var i = 0; i < values.Length; i++)
            {
                try
                {
                    // Item is 1-based, hence i + 1.
                    col = cols.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, cols, new object[] { i + 1 });
                }
                catch
                {
                    col = null;
                }

                if (col != null)
                {
                    col.GetType().InvokeMember("Width", BindingFlags.SetProperty, null, col, new object[] { values[i] * 72 });
                }
            }
        }

        /// <summary>
        /// Selects the bookmark's range so that typing afterwards goes there; returns false only
        /// when Item hands back null.
        /// </summary>
        public bool SelectBookmark(string bookMark)
        {
            var bms = this.Bookmarks;
            var bm = bms.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, bms, new object[] { bookMark });
            if (bm != null)
            {
                var bmr = bm.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, bm, null);
                bmr.GetType().InvokeMember("Select", BindingFlags.InvokeMethod, null, bmr, null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Centers the image and passes Size.Empty, which skips scaling so the picture keeps its
        /// inserted size.
        /// </summary>
        public void AddImage(Image image)
        {
            this.AddImage(image, WordParagraphAlignment.Center, Size.Empty);
        }

        /// <summary>
        /// Returns the codec whose FormatID equals the format's Guid, or null when none matches;
        /// AddImage passes the result to Image.Save.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            foreach (var codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the image to a temporary .jpg at quality 95, inserts that file as an inline shape
        /// at the selection, optionally scales it, then aligns its paragraph and types a newline
        /// after it. A null image does nothing, and the temporary file is deleted in finally even
        /// when insertion throws.
        /// </summary>
        public void AddImage(Image image, WordParagraphAlignment alignment, Size size)
        {
            if (image == null)
            {
                return;
            }

            var selection = this.Selection;
            selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
            var inlineshapes = selection.GetType().InvokeMember("InlineShapes", BindingFlags.GetProperty, null, selection, null);

            var file = PathHelper.GetTempFileName(".jpg"); // png support added in Word 2007
            try
            {
                var encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 95L);
                image.Save(file, this.GetEncoder(ImageFormat.Jpeg), encoderParameters);
            
                // AddPicture gets the file with LinkToFile false and SaveWithDocument true, so the
                // picture is embedded rather than linked to the temporary file deleted below. The
                // returned shape is then selected.
                var range = inlineshapes.GetType().InvokeMember("AddPicture", BindingFlags.InvokeMethod, null, inlineshapes, new object[] { file, false, true });
                range.GetType().InvokeMember("Select", BindingFlags.InvokeMethod, null, range, null);
                // Scaling is driven by width only: scale = size.Width / image.Width, applied as a
                // percentage to both axes so the aspect ratio stays. An 800-pixel-wide image with
                // a requested width of 400 gives 0.5, so ScaleHeight and ScaleWidth become 50;
                // size.Height is not used.
                if (size != Size.Empty)
                {
                    var scale = size.Width / (float)image.Width;
                    range.GetType().InvokeMember("ScaleHeight", BindingFlags.GetProperty, null, range, new object[] { });
                    range.GetType().InvokeMember("Height", BindingFlags.GetProperty, null, range, new object[] { });

                    range.GetType().InvokeMember("ScaleHeight", BindingFlags.SetProperty, null, range, new object[] { scale * 100 });
                    range.GetType().InvokeMember("ScaleWidth", BindingFlags.SetProperty, null, range, new object[] { scale * 100 });
                }

                // HACK: this will add text into the picture
                selection = this.Selection;
                // Selection is re-read while the picture is selected, so the alignment goes to the
                // picture's paragraph; the selection is then collapsed so the newline is typed at
                // a point instead of over the selected shape.
                this.Alignment = alignment;
                selection.GetType().InvokeMember("Collapse", BindingFlags.InvokeMethod, null, selection, new object[] { 0 });
                selection.GetType().InvokeMember("TypeText", BindingFlags.InvokeMethod, null, selection, new object[] { "\n" });
            }
            finally
            {
                // Runs after the picture was embedded, so the document no longer needs the file.
                File.Delete(file);
            }
        }

        /// <summary>
        /// Converts the RTF string to a temporary .rtf file through a RichTextBox, then inserts
        /// that file into range when one is given, otherwise at the current selection. Before
        /// inserting, the target's paragraphs get CloseUp and SpaceAfter 0 and the Normal style is
        /// applied; the temporary file is removed in finally.
        /// </summary>
        public void AddRtf(string rtf, object range = null)
        {
            var selection = range == null ? this.Selection : range;
            if (selection == null)
            {
                return;
            }

            // HACK: use Window Forms RTB to store RTF temporarily
            var file = PathHelper.GetTempFileName(".rtf");
            try
            {
                // The RichTextBox parses the string and writes it back out as a file that
                // InsertFile can read; an invalid RTF string makes the Rtf setter throw before
                // anything is inserted.
                using (var rtb = new RichTextBox())
                {
                    rtb.Rtf = rtf;
                    rtb.SaveFile(file);
                }

                // remove paragraph spacing after this
                object[] parameters;
                var paragraphs = selection.GetType().InvokeMember("Paragraphs", BindingFlags.GetProperty, null, selection, null);
                if (paragraphs != null)
                {
                    paragraphs.GetType().InvokeMember("CloseUp", BindingFlags.InvokeMethod, null, paragraphs, null);
                    parameters = new object[] { 0 };
                    paragraphs.GetType().InvokeMember("SpaceAfter", BindingFlags.SetProperty, null, paragraphs, parameters);
                }

                selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { (int)WordStyles.Normal });
                selection.GetType().InvokeMember("InsertFile", BindingFlags.InvokeMethod, null, selection, new object[] { file });
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Creates the target folder when it is missing, sets AttachedTemplate to an empty string
        /// and calls SaveAs with the format number, default 0. Any exception, including a
        /// COMException, turns into false.
        /// </summary>
        public bool Save(string fileName, int wdFormatDocument = 0)
        {
            try
            {
                var dirName = Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(dirName))
                {
                    var d = new DirectoryInfo(dirName);
                    if (d.Exists == false)
                    {
                        d.Create();
                    }
                }

                var format = wdFormatDocument;
                this.doc.GetType().InvokeMember("AttachedTemplate", BindingFlags.SetProperty, null, this.doc, new object[] { string.Empty });

                this.doc.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, this.doc, new object[] { fileName, format });
            }
            catch (COMException)
            {
                // File in use
                return false;
            }
            catch
            {
                return false;
            }

            // A SaveAs call that returns without error does not count as success on its own; the
            // file must also exist on disk.
            return File.Exists(fileName);
        }

        /// <summary>
        /// Raw document object for calls this class does not wrap.
        /// </summary>
        public object Document => this.doc;

        /// <summary>
        /// Same as New(null): a document without a template.
        /// </summary>
        public static Word New()
        {
            return Word.New(null);
        }

        /// <summary>
        /// A template path that does not exist is dropped, and Missing.Value is passed instead of
        /// it. Add receives true as its fourth argument. If the application, Documents or Add comes
        /// back null or throws, the instance is disposed, which quits the server, and null is
        /// returned; a failing Bind throws instead.
        /// </summary>
        public static Word New(string template)
        {
            if (!string.IsNullOrEmpty(template) && !File.Exists(template))
            {
                template = null;
            }

            var w = new Word();
            if (w.app != null)
            {
                var parameters = new object[] { string.IsNullOrEmpty(template) ? Word.missing : template, Word.missing, Word.missing, true };
                var documents = w.app.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, w.app, null);
                if (documents != null)
                {
                    try
                    {
                        w.doc = documents.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, documents, parameters);
                        return w;
                    }
                    catch
                    {
                    }
                }
            }

            w.Dispose();
            w = null;
            return null;
        }

        /// <summary>
        /// Delegates to Close; a second call does nothing because Close checks app first.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Creates the COM server from its ProgID when app is null and hides it. A missing ProgID
        /// and a failing CreateInstance both become WordNotInstalledException, the latter with the
        /// original error as the inner exception.
        /// </summary>
        private void Bind()
        {
            if (this.app == null)
            {
                var objClassType = Type.GetTypeFromProgID("Word.Application");
                if (objClassType == null)
                {
                    throw new WordNotInstalledException();
                }

                try
                {
                    this.app = Activator.CreateInstance(objClassType);
                }
                catch (Exception ex)
                {
                    throw new WordNotInstalledException(string.Empty, ex);
                }
            }

            if (this.app != null)
            {
                this.app.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, this.app, new object[] { false });
            }
        }

        /// <summary>
        /// Marks the Normal template and the document as saved so that neither asks to be saved,
        /// closes the document with false and quits with true. Exceptions from these calls are
        /// caught and not rethrown, and finally drops both references either way; the clipboard
        /// snapshot is restored only inside this app != null branch.
        /// </summary>
        private void Close()
        {
            if (this.app != null)
            {
                try
                {
                    var normaltemplate = this.app.GetType().InvokeMember("NormalTemplate", BindingFlags.GetProperty, null, this.app, null);
                    normaltemplate.GetType().InvokeMember("Saved", BindingFlags.SetProperty, null, normaltemplate, new object[] { true });
                    if (this.doc != null)
                    {
                        this.doc.GetType().InvokeMember("Saved", BindingFlags.SetProperty, null, this.doc, new object[] { true });
                        this.doc.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, this.doc, new object[] { false });
                    }

                    this.app.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, this.app, new object[] { true });
                }
                catch (Exception e)
                {
                    if (e.ToString().Contains("has expired"))
                    {
                        this.doc = null;
                        this.app = null;
                    }
                }
                finally
                {
                    this.doc = null;
                    this.app = null;
                }

                if (this.clipstate != null)
                {
                    ClipboardEx.Restore(this.clipstate);
                    this.clipstate = null;
                }
            }
        }
    }

    /// <summary>
    /// Thrown by Bind when the Word.Application ProgID is not registered or an instance cannot be
    /// created.
    /// </summary>
    [Serializable]
    public sealed class WordNotInstalledException : Exception
    {
        public WordNotInstalledException()
            : base()
        {
        }

        public WordNotInstalledException(string message)
            : base(message)
        {
        }

        public WordNotInstalledException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #region ISerializable Members
        /// <summary>
        /// Lets the runtime serializer rebuild the exception from SerializationInfo, which the
        /// Serializable attribute expects.
        /// </summary>
        private WordNotInstalledException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }
        #endregion
    }

}
