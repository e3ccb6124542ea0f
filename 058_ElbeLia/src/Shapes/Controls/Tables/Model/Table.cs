/*
 * Models a table as ordered rows and columns of cells, with banded-row and header-row flags and
 * alt text that can differ per project language. Structural edits to rows or columns go through
 * the two collections and then call OnTableChanged. OnTableChanged rebuilds a cell-to-location map
 * held by a lazily created nested provider, and IndexOf reads that map. Merge-origin lookup, cell
 * sizes, total size and selection bounds are all worked out from row and column Dimension values
 * and those locations. The table round-trips through XML via CreateXElement and ReadXElement, and
 * OnDeserializationComplete rebuilds the map after loading.
 */
using System.Drawing;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Controls.Tables.Model
{
    [DebuggerDisplay("RowCount = {rows.Count}, ColumnCount = {columns.Count}")]
    internal sealed class Table : ITable, IDeserializationComplete, IXSerializable, IXElementCreator
    {
        public const string LocalName = "tableModel";

        /// <summary>
        /// Stays null until LocalizedAltTextString is first read or a localizedAltText element is
        /// loaded; while null, CreateXElement writes no localizedAltText element.
        /// </summary>
        private LocalizedString localizedAltTextString;
        /// <summary>
        /// Created on first use of CellLocationProvider, whose constructor builds the map straight
        /// away.
        /// </summary>
        private TableCellLocationProvider cellLocationProvider;

        private ITableColumns columns;
        private ITableRows rows;
        /// <summary>
        /// Base alt text: it is passed to every localized lookup and written as-is when the writer
        /// has no language.
        /// </summary>
        private string altText;

        public IEnumerable<ITableCell> AllCells => Rows.AllCells();

        public string AltText
        {
            get { return LocalizedAltText; }
            set { LocalizedAltText = value; }
        }

        private LocalizedString LocalizedAltTextString => localizedAltTextString ?? (localizedAltTextString = new LocalizedString());
        LocalizedString ITable.LocalizedAltTextString => LocalizedAltTextString;

        private string LocalizedAltText
        {
            // Looks up through the localized string with the current project's languages, which
            // are null when there is no current project, passing altText as the base text.
            get { return LocalizedAltTextString[ProjectProvider.Current?.Languages, altText]; }
            set
            {
                // While there is no base text (null, empty or whitespace), the value goes straight
                // into altText. Once a base text exists, Set routes the value through the
                // localized string, which gets altText by ref and may change it.
                if (!string.IsNullOrWhiteSpace(altText))
                    LocalizedAltTextString.Set(ProjectProvider.Current?.Languages, value, ref altText);
                else
                    altText = value;
            }
        }

        public string GetAltTextForLanguage(ILanguage language)
        {
            string altTextForLanguage = LocalizedAltTextString.Get(ProjectProvider.Current?.Languages, language, altText);
            // A null or empty lookup result becomes string.Empty, so callers never get null.
            return string.IsNullOrEmpty(altTextForLanguage) ? string.Empty : altTextForLanguage;
        }

        public bool BandedRows { get; set; } = true;

        public IReadOnlyList<ITableColumn> Columns => columns.AsReadOnly();

        public bool HeaderRow { get; set; } = true;

        public IReadOnlyList<ITableRow> Rows => rows.AsReadOnly();

        /// <summary>
        /// Width is the sum of column Dimensions and height the sum of row Dimensions. For example,
        /// columns of 50 and 70 with three rows of 20 give 120 x 60.
        /// </summary>
        public SizeF Size => new SizeF(Columns.Sum(column => column.Dimension), Rows.Sum(row => row.Dimension));

        public IEnumerable<ITableCell> SelectedCells => AllCells.Where(cell => cell.Selected);

        private TableCellLocationProvider CellLocationProvider => cellLocationProvider ?? (cellLocationProvider = new TableCellLocationProvider(this));

        public Table(ITableColumns columns, ITableRows rows)
        {
            this.columns = columns;
            this.rows = rows;
            // Builds the location map at once so IndexOf works from the start.
            OnTableChanged();
        }

        public Table(XElement xelement, IXContext context)
        {
            // The location map is not built here; OnDeserializationComplete or the first IndexOf
            // builds it.
            ReadXElement(xelement, context);
        }

        public Table(Table other, CopyOptions copyOptions)
        {
            altText = other.altText;
            BandedRows = other.BandedRows;
            columns = ObjectCloner.CloneMember(other.columns, copyOptions, (ITableColumns)null);
            HeaderRow = other.HeaderRow;
            rows = ObjectCloner.CloneMember(other.rows, copyOptions, (ITableRows)null);
            // Rows, columns and the localized string are cloned with the given options. The
            // location provider is not copied, so this copy builds its own map against itself on
            // first use.
            localizedAltTextString = ObjectCloner.CloneMember(other.localizedAltTextString, copyOptions, (LocalizedString)null);
        }

        public void DeleteColumns(int index, int count)
        {
            // GetRange throws if index or count is negative or if the run goes past the last
            // column. A count of zero removes no column but still visits every row.
            var columnsToDelete = Columns.ToList().GetRange(index, count);
            if (columnsToDelete.Count > 0)
                columns.ReplaceRange(columnsToDelete[0], columnsToDelete, Array.Empty<ITableColumn>());

            // Each row drops the same run of cells, which keeps every row's cell count equal to
            // the column count.
            foreach (ITableRow row in rows)
                row.DeleteCells(index, count);
            OnTableChanged();
        }

        public void DeleteRows(int index, int count)
        {
            var rowsToDelete = Rows.ToList().GetRange(index, count);
            if (rowsToDelete.Count > 0)
                rows.ReplaceRange(rowsToDelete[0], rowsToDelete, Array.Empty<ITableRow>());
            OnTableChanged();
        }

        public ITableCell FindMergeOriginForCell(ITableCell tableCell)
        {
            return FindMergeOriginForCell(tableCell, IndexOf(tableCell));
        }

        public ITableCell FindMergeOriginForCell(TableCellLocation tableCellLocation)
        {
            return FindMergeOriginForCell(ElementAt(tableCellLocation), tableCellLocation);
        }

        /// <summary>
        /// For a horizontal merge, the origin column is the last cell left of the given column with
        /// ColumnSpan &gt; 1. For a vertical merge, the origin row is the last row above whose cell
        /// in that origin column has RowSpan &gt; 1. Example: a cell at column 3, row 2 with row
        /// spans 1,2,1 to its left gives column 1; rows 0 and 1 at column 1 with RowSpan 3 and 1
        /// give row 0, so Rows[0].Cells[1] is returned. Last throws when no earlier cell qualifies.
        /// </summary>
        public ITableCell FindMergeOriginForCell(ITableCell tableCell, TableCellLocation tableCellLocation)
        {
            int columnIndexMergeStart = tableCellLocation.Column;
            int rowIndexMergeStart = tableCellLocation.Row;
            IReadOnlyList<ITableRow> tableRows = Rows;
            if (tableCell.HorizontalMerge)
            {
                var row = tableRows[tableCellLocation.Row];
                columnIndexMergeStart = row.Cells.IndexOf(row.Cells.Take(tableCellLocation.Column).Last(cell => cell.ColumnSpan > 1));
            }

            if (tableCell.VerticalMerge)
            {
                var newList = tableRows.Take(tableCellLocation.Row).Select(row => row.Cells[columnIndexMergeStart]).ToList();
                rowIndexMergeStart = newList.IndexOf(newList.Last(cell => cell.RowSpan > 1));
            }

            return tableRows[rowIndexMergeStart].Cells[columnIndexMergeStart];
        }

        public SizeF GetCellSize(TableCellLocation location)
        {
            ITableCell tableCell = ElementAt(location);
            // A cell spanning one column and one row takes its column width and row height as they
            // are.
            if (tableCell.RowSpan == 1 && tableCell.ColumnSpan == 1)
            {
                // return default size if not merged
                return new SizeF(Columns[location.Column].Dimension, Rows[location.Row].Dimension);
            }

            // A merged origin adds up the widths and heights it spans. For example, ColumnSpan 2
            // at column 1 with widths 40, 60 and 80 gives 60 + 80 = 140.
            return new SizeF(
                Columns.GetRange(location.Column, (int) tableCell.ColumnSpan).Sum(column => column.Dimension),
                Rows.GetRange(location.Row, (int) tableCell.RowSpan).Sum(row => row.Dimension)
            );
        }

        /// <summary>
        /// Returns the bounding box of all selected cell locations, or null when none are selected;
        /// it does not check whether every cell inside the box is selected. Example: selections at
        /// (1,0) and (3,2) give top-left (1,0) and bottom-right (3,2).
        /// </summary>
        public TableCellSelectionBounds? GetRectangularSelection()
        {
            if (!SelectedCells.Any())
            {
                return null;
            }

            var locations = SelectedCells.Select(IndexOf).ToList();

            var topLeft = new TableCellLocation(locations.Min(location => location.Column), locations.Min(location => location.Row));
            var bottomRight = new TableCellLocation(locations.Max(location => location.Column), locations.Max(location => location.Row));

            return new TableCellSelectionBounds(topLeft, bottomRight);
        }

        public ITableCell ElementAt(TableCellLocation tableCellLocation)
        {
            // Locations are column-then-row but index rows first; an out-of-range location throws
            // from the list indexers.
            return Rows[tableCellLocation.Row].Cells[tableCellLocation.Column];
        }

        public ITableCell ElementAt(string tableCellId)
        {
            // Returns null when no cell has a matching UniqueKey.
            return AllCells.FirstOrDefault(cell => cell.UniqueKey.Equals(tableCellId));
        }

        public TableCellLocation IndexOf(ITableCell cell)
        {
            // The cached map answers most calls. On a miss the whole map is rebuilt once, and a
            // cell that is still not in any row makes the dictionary indexer throw.
            if (CellLocationProvider.CellLocations.TryGetValue(cell, out TableCellLocation cellLocation))
            {
                return cellLocation;
            }

            CellLocationProvider.Update();
            return CellLocationProvider.CellLocations[cell];
        }

        /// <summary>
        /// An index equal to the column count appends. With no columns the new ones are simply
        /// added. Appending anchors ReplaceRange on the last column and passes true; any other
        /// index anchors on the column now at that index.
        /// </summary>
        public void InsertColumnsAt(int index, IEnumerable<ITableColumn> columnsToInsert, IDictionary<int, IEnumerable<ITableCell>> cellsToInsert)
        {
            // Materialized so the caller's sequence is enumerated only once.
            var insertColumns = columnsToInsert.ToList();
            var tableRows = Rows;
            var tableColumns = Columns;

            if (index < 0 || index > tableColumns.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (tableColumns.Count == 0)
            {
                columns.AddRange(insertColumns);
            }
            else if (index == tableColumns.Count)
            {
                columns.ReplaceRange(tableColumns[index - 1], Array.Empty<ITableColumn>(), insertColumns, true);
            }
            else
            {
                columns.ReplaceRange(tableColumns[index], Array.Empty<ITableColumn>(), insertColumns);
            }

            for (var i = 0; i < tableRows.Count; i++)
            {
                // cellsToInsert needs an entry for every row index from 0 to Count - 1; a missing
                // key makes the indexer throw.
                tableRows[i].InsertCells(index, cellsToInsert[i]);
            }

            OnTableChanged();
        }

        /// <summary>
        /// Uses the same anchoring as InsertColumnsAt. The new rows carry their own cells, so no
        /// other row changes.
        /// </summary>
        public void InsertRowsAt(int index, IEnumerable<ITableRow> rowsToInsert)
        {
            IReadOnlyList<ITableRow> tableRows = Rows;
            if (index < 0 || index > tableRows.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (tableRows.Count == 0)
                rows.AddRange(rowsToInsert);
            else if (index == tableRows.Count)
                rows.ReplaceRange(tableRows[index - 1], Array.Empty<ITableRow>(), rowsToInsert, true);
            else
                rows.ReplaceRange(tableRows[index], Array.Empty<ITableRow>(), rowsToInsert);
            OnTableChanged();
        }

        public void OnDeserializationComplete(object sender)
        {
            // Rows and columns now exist, so the location map can be built from them.
            OnTableChanged();
        }

        public void ResetCellSelection()
        {
            foreach (ITableCell cell in SelectedCells)
                cell.Selected = false;
        }

        public void Scale(SizeF scaleFactor)
        {
            // A factor of exactly 1 skips its loop. Example: scale (2, 0.5) turns a 40-wide column
            // into 80 and a 20-high row into 10.
            if (scaleFactor.Width != 1)
                foreach (ITableColumn column in columns)
                    column.Dimension *= scaleFactor.Width;

            if (scaleFactor.Height != 1)
                foreach (ITableRow row in rows)
                    row.Dimension *= scaleFactor.Height;
        }

        public void SelectAll()
        {
            foreach (ITableCell cell in AllCells)
                cell.Selected = true;
        }

        /// <summary>
        /// Both flags are always written. Without a writer language, the base alt text and, if one
        /// was created, the full localized element are written. With a language, only the text
        /// resolved for that language is written. Empty alt text writes no attribute.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var xelement = new XElement(name);

            // TOKEN "bandedRows"
            // TOKEN "headerRow"
            xelement.Add(
                new XAttribute(SerializationConstants.BandedRows, BandedRows),
                new XAttribute(SerializationConstants.HeaderRow, HeaderRow));

            // The local shadows the field, hence this.altText.
            string altText = writer.Language == null ? this.altText : GetAltTextForLanguage(writer.Language);
            if (!string.IsNullOrEmpty(altText))
            {
                // TOKEN "altText"
                xelement.Add(new XAttribute(SerializationConstants.AltText, altText));
            }

            // TOKEN "columns"
            xelement.Add(((IXElementCreator)columns).CreateXElement(writer, SerializationConstants.Columns));

            // TOKEN "rows"
            xelement.Add(((IXElementCreator)rows).CreateXElement(writer, SerializationConstants.Rows));

            // TOKEN "localizedAltText"
            if (writer.Language == null && localizedAltTextString != null)
            {
                xelement.Add(localizedAltTextString.CreateXElement(writer, SerializationConstants.LocalizedAltText));
            }

            return xelement;
        }

        /// <summary>
        /// A missing attribute keeps the current value, which is true for both flags on a newly
        /// constructed table.
        /// </summary>
        public void ReadXElement(XElement element, IXContext context)
        {
            if (element.HasAttribute(SerializationConstants.AltText))
            {
                // TOKEN "altText"
                altText = (string) element.Attribute(SerializationConstants.AltText);
            }

            if (element.HasAttribute(SerializationConstants.BandedRows))
            {
                // TOKEN "bandedRows"
                BandedRows = (bool?) element.Attribute(SerializationConstants.BandedRows) ?? false;
            }

            if (element.HasAttribute(SerializationConstants.HeaderRow))
            {
                // TOKEN "headerRow"
                HeaderRow = (bool?) element.Attribute(SerializationConstants.HeaderRow) ?? false;
            }

            // Columns and rows are always replaced with freshly read collections; the location map
            // is left for OnDeserializationComplete.
            columns = new TableColumns(element.Element(SerializationConstants.Columns), context);
            rows = new TableRows(element.Element(SerializationConstants.Rows), context);

            // This local shadows the field of the same name, hence the this. qualifier below.
            var localizedAltTextString = element.Element(SerializationConstants.LocalizedAltText);
            if (localizedAltTextString != null)
            {
                // TOKEN "localizedAltText"
                this.localizedAltTextString = new LocalizedString(localizedAltTextString, context);
            }
        }
        private void OnTableChanged()
        {
            CellLocationProvider.Update();
        }

        /// <summary>
        /// Maps each cell to its (column, row) position within Rows. A cell covered by a merge
        /// still gets its own position, not its origin's.
        /// </summary>
        private sealed class TableCellLocationProvider
        {
            private readonly ITable table;
            /// <summary>
            /// Update holds this lock across Clear and the refill, so two rebuilds cannot
            /// interleave.
            /// </summary>
            private readonly object locker = new object();

            public IDictionary<ITableCell, TableCellLocation> CellLocations { get; } = new Dictionary<ITableCell, TableCellLocation>();

            public TableCellLocationProvider(ITable table)
            {
                this.table = table;
                Update();
            }

            public void Update()
            {
                lock (locker)
                {
                    CellLocations.Clear();
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        ITableRow tableRow = table.Rows[i];
                        for (int j = 0; j < tableRow.Cells.Count; j++)
                        {
                            // j is the position within the row and i the row index. Add throws if
                            // the same cell appears twice.
                            CellLocations.Add(tableRow.Cells[j], new TableCellLocation(j, i));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// XML names shared by CreateXElement and ReadXElement, so writing and reading match.
        /// </summary>
        private static class SerializationConstants
        {
            // TOKEN: "tableModel"
            public const string TableModel = "tableModel";

            // TOKEN: "altText"
            public const string AltText = "altText";

            // TOKEN: "bandedRows"
            public const string BandedRows = "bandedRows";

            // TOKEN: "columns"
            public const string Columns = "columns";

            // TOKEN: "headerRow"
            public const string HeaderRow = "headerRow";

            // TOKEN: "localizedAltText"
            public const string LocalizedAltText = "localizedAltText";

            // TOKEN: "rows"
            public const string Rows = "rows";
        }
    }
}
