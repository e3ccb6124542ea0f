namespace ElbeLia.Import.QuestionFile.IO
{
    /// <summary>
    /// Readability abstraction around a cell within the Excel workbook for more readable
    /// code in the importer.
    /// </summary>
    public class ExcelCell
    {
        readonly string value;
        readonly string address;
        readonly long columnNumber;
        readonly long rowNumber;

        /// <summary>
        /// Holds the values as given, without checking them.
        /// </summary>
        public ExcelCell(string value, string address, long columnNumber, long rowNumber)
        {
            this.value = value;
            this.address = address;
            this.columnNumber = columnNumber;
            this.rowNumber = rowNumber;
        }

        public string Value => value;

        public string Address => address;

        public long ColumnNumber => columnNumber;

        public long RowNumber => rowNumber;
    }
}
