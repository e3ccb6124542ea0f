/*
 * Describes a table cell's look: background, the four borders, inner margins, text direction and
 * vertical alignment. A style can be built empty with defaults, read from XML, or copied member by
 * member with CopyOptions. CreateXElement writes each part as a named child element plus two
 * optional attributes. ReadXElement reads the same names back.
 */
using Zaldaren;
using System.Xml.Linq;

using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableCellStyle : ITableCellStyle
{
    private static class SerializationConstants
    {
        public const string Background = "background";
        public const string BottomBorder = "bottomBorder";
        public const string LeftBorder = "leftBorder";
        public const string Margins = "margins";
        public const string RightBorder = "rightBorder";
        public const string TextDirection = "textDirection";
        public const string TopBorder = "topBorder";
        public const string VerticalAlign = "verticalAlign";
    }

    /// <summary>
    /// Used for all four sides of the default margins.
    /// </summary>
    private const int DefaultMarginSize = 10;

    /// <summary>
    /// Only the constructors and ReadXElement can replace the background object. Other code changes
    /// the object that this property returns.
    /// </summary>
    public ITableCellBackgroundStyle Background { get; private set; } = new TableCellBackgroundStyle();

    public ITableBorderStyle BottomBorder { get; set; } = new TableBorderStyle();

    public ITableBorderStyle LeftBorder { get; set; } = new TableBorderStyle();

    public IMargins Margins { get; set; } = new Margins(DefaultMarginSize, DefaultMarginSize, DefaultMarginSize, DefaultMarginSize);

    public ITableBorderStyle RightBorder { get; set; } = new TableBorderStyle();

    public TextDirection TextDirection { get; set; }

    public ITableBorderStyle TopBorder { get; set; } = new TableBorderStyle();

    public VerticalAlign VerticalAlign { get; set; }

    /// <summary>
    /// True when any one of the four borders reports a custom style.
    /// </summary>
    public bool HasCustomBorderStyle
    {
        get
        {
            return BottomBorder.HasCustomStyle ||
                   LeftBorder.HasCustomStyle ||
                   RightBorder.HasCustomStyle ||
                   TopBorder.HasCustomStyle;
        }
    }

    public TableCellStyle()
    {
    }

    public TableCellStyle(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public TableCellStyle(TableCellStyle other, CopyOptions copyOptions)
    {
        // Reference members go through CloneMember with the given options. The two enum values are
        // assigned directly.
        Background = other.Background.CloneMember(copyOptions);

        BottomBorder = other.BottomBorder.CloneMember(copyOptions);
        LeftBorder = other.LeftBorder.CloneMember(copyOptions);
        Margins = other.Margins.CloneMember(copyOptions);
        RightBorder = other.RightBorder.CloneMember(copyOptions);
        TextDirection = other.TextDirection;
        TopBorder = other.TopBorder.CloneMember(copyOptions);
        VerticalAlign = other.VerticalAlign;
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        // All six children are always written, whatever their values.
        var element = new XElement(
            name,
            Background.CreateXElement(writer, SerializationConstants.Background),
            BottomBorder.CreateXElement(writer, SerializationConstants.BottomBorder),
            LeftBorder.CreateXElement(writer, SerializationConstants.LeftBorder),
            Margins.CreateXElement(writer, SerializationConstants.Margins),
            RightBorder.CreateXElement(writer, SerializationConstants.RightBorder),
            TopBorder.CreateXElement(writer, SerializationConstants.TopBorder));
        // Text direction and vertical alignment are written only when they differ from Horizontal
        // and Top; ReadXElement restores those same values when the attribute is missing, so the
        // defaults on both sides must match.
        if (TextDirection != TextDirection.Horizontal)
        {
            element.Add(new XAttribute(SerializationConstants.TextDirection, TextDirection));
        }

        if (VerticalAlign != VerticalAlign.Top)
        {
            element.Add(new XAttribute(SerializationConstants.VerticalAlign, VerticalAlign));
        }

        return element;
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // Each part is rebuilt from its named child, so new objects replace the old ones rather
        // than being updated in place.
        Background = new TableCellBackgroundStyle(xelement.Element(SerializationConstants.Background)!, context);
        BottomBorder = new TableBorderStyle(xelement.Element(SerializationConstants.BottomBorder)!, context);
        LeftBorder = new TableBorderStyle(xelement.Element(SerializationConstants.LeftBorder)!, context);
        Margins = new Margins(xelement.Element(SerializationConstants.Margins)!, context);
        RightBorder = new TableBorderStyle(xelement.Element(SerializationConstants.RightBorder)!, context);
        TopBorder = new TableBorderStyle(xelement.Element(SerializationConstants.TopBorder)!, context);
        // Missing attributes fall back to Horizontal and Top, the same values CreateXElement
        // leaves out.
        TextDirection = xelement.Attribute<TextDirection>(SerializationConstants.TextDirection,
            TextDirection.Horizontal);
        VerticalAlign = xelement.Attribute<VerticalAlign>(SerializationConstants.VerticalAlign,
            VerticalAlign.Top);
    }
    /// <summary>
    /// Cloning copies the members (a deep clone).
    /// </summary>
    public object Clone()
    {
        // Hands the whole object to ObjectCloner with CopyOptions.Clone instead of calling the
        // copy constructor.
        return ObjectCloner.Clone(this, copyOptions: CopyOptions.Clone);
    }
}
