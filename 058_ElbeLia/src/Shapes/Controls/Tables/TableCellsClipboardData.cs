using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The selected cells of a table on the clipboard: a copy of the table cut down to the selection's
/// rectangle, with the shape's location, as XML.
/// </summary>
public sealed class TableCellsClipboardData : XSerializableClipboardData, ITableCellsClipboardData
{
    private static class SerializationConstants
    {
        public const string Table = "table";
        public const string Location = "location";
        public const string X = "x";
        public const string Y = "y";
    }

    public const string LocalName = "tableCellsClipboardData";

    public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(TableCellsClipboardData), "xml");

    public ITable Table { get; private set; }

    public PointF? Location { get; private set; }

    public TableCellsClipboardData(ITableObjectsProvider tableObjectsProvider)
    {
        var table = new Model.Table((Model.Table)tableObjectsProvider.Table, CopyOptions.DeepCopy | CopyOptions.ClipboardOperation);
        if (tableObjectsProvider.Table.GetRectangularSelection() is { } bounds)
        {
            var start = bounds.SelectionStart;
            int columnsAfter = table.Columns.Count - (start.Column + bounds.ColumnCount);
            int rowsAfter = table.Rows.Count - (start.Row + bounds.RowCount);
            if (columnsAfter > 0) table.DeleteColumns(start.Column + bounds.ColumnCount, columnsAfter);
            if (start.Column > 0) table.DeleteColumns(0, start.Column);
            if (rowsAfter > 0) table.DeleteRows(start.Row + bounds.RowCount, rowsAfter);
            if (start.Row > 0) table.DeleteRows(0, start.Row);
        }
        Table = table;
        Location = tableObjectsProvider.TableShape.Location.Location;
    }

    public TableCellsClipboardData(string xml)
        : base(xml)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var element = new XElement(LocalName, new XElement(SerializationConstants.Table, Table.CreateXElement(writer, SerializationConstants.Table)));
        if (Location is { } location)
        {
            element.Add(new XElement(SerializationConstants.Location,
                new XAttribute(SerializationConstants.X, location.X),
                new XAttribute(SerializationConstants.Y, location.Y)));
        }
        return element;
    }

    public override void ReadXElement(XElement element, IXContext context)
    {
        Table = new Model.Table((XElement)element.Element(SerializationConstants.Table).FirstNode, context);
        if (element.Element(SerializationConstants.Location) is { } location)
        {
            Location = new PointF((float)location.Attribute(SerializationConstants.X), (float)location.Attribute(SerializationConstants.Y));
        }
    }
}
