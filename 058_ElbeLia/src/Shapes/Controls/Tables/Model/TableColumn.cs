/*
 * Models one table column, whose only own state is its Dimension. It is stored as the width
 * attribute of a tableColumn element, next to whatever the base item writes.
 */
using Zaldaren;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableColumn : CollectionItem, ITableColumn
{
    private static class SerializationConstants
    {
        public const string TableColumn = "tableColumn";
        public const string Width = "width";
    }

    public float Dimension { get; set; }

    protected override bool PreserveGuid => false;

    protected override XName XName => SerializationConstants.TableColumn;

    public TableColumn()
    {
    }

    public TableColumn(TableColumn other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // All other state comes from the base copy constructor.
        Dimension = other.Dimension;
    }

    public TableColumn(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var columnElement = base.CreateXElement(writer);
        columnElement.Add(new XAttribute(SerializationConstants.Width, Dimension));
        return columnElement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The float conversion throws when width is missing, so the attribute is required.
        Dimension = (float)xelement.Attribute(SerializationConstants.Width)!;
    }
}
