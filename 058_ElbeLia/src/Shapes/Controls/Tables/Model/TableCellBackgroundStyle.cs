/*
 * Holds a table cell's background: a theme fill color, an optional gradient, and a flag for
 * user-applied styling. It can be read from XML, written to XML, or copied. CreateXElement and
 * ReadXElement use the same element and attribute names.
 */
using Zaldaren;
using System.Xml.Linq;

using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableCellBackgroundStyle : ITableCellBackgroundStyle
{
    private static class SerializationConstants
    {
        public const string FillColor = "fillColor";
        public const string Gradient = "gradient";
        public const string IsUserAppliedStyle = "isUserAppliedStyle";
    }

    public ThemeColor FillColor { get; set; } = ThemeColor.Empty;
    public IGradient? Gradient { get; set; }
    public bool IsUserAppliedStyle { get; set; }

    public TableCellBackgroundStyle()
    {
    }

    public TableCellBackgroundStyle(XElement xelement, IXContext context)
    {
        // Reads over the defaults set by the property initializers, so an element without a
        // gradient leaves Gradient null.
        ReadXElement(xelement, context);
    }

    public TableCellBackgroundStyle(TableCellBackgroundStyle other, CopyOptions copyOptions)
    {
        FillColor = other.FillColor.CloneMember(copyOptions);
        Gradient = other.Gradient.CloneMember(copyOptions);
        IsUserAppliedStyle = other.IsUserAppliedStyle;
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(
            name,
            new XAttribute(SerializationConstants.IsUserAppliedStyle, IsUserAppliedStyle),
            FillColor.CreateXElement(writer, SerializationConstants.FillColor));
        // The gradient is added only when it is set, and reading treats it as optional.
        Gradient?.WriteToElement(element, SerializationConstants.Gradient);
        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        // The fill color child is always read, and a gradient is read as a fill effect.
        FillColor = new ThemeColor(element.Element(SerializationConstants.FillColor)!, context);
        var gradient = element.Element(SerializationConstants.Gradient);
        if (gradient is not null)
        {
            Gradient = new Gradient(gradient, context, EffectType.Fill);
        }
        // When the attribute is absent, the current value stays, which is false for a new
        // instance.
        if (element.HasAttribute(SerializationConstants.IsUserAppliedStyle))
        {
            IsUserAppliedStyle = (bool)element.Attribute(SerializationConstants.IsUserAppliedStyle)!;
        }
    }
}
