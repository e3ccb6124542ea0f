using Zaldaren.Design.Shapes;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using System;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableCell : ICloneable, ITextObject, IXElementCreator
{
    string AltText { get; set; }

    /// <summary>
    /// Localized table cell AltText string
    /// </summary>
    LocalizedString LocalizedAltTextString { get; }

    /// <summary>
    /// Number of columns this cell spans. A default value of one indicates
    /// that this table cell will only span across one column within the
    /// maximum number of columns the table permits.
    /// </summary>
    /// <value>Number of columns to span</value>
    uint ColumnSpan { get; set; }

    bool Editing { get; set; }

    /// <summary>
    /// True for a cell that is covered by a merge from its left, and therefore drawn as part of
    /// that merge origin.
    /// </summary>
    bool HorizontalMerge { get; set; }
    
    /// <summary>
    /// False for covered cells, which are not used for navigation or editing.
    /// </summary>
    bool IsAccessible { get; set; }

    /// <summary>
    /// Number of rows this cell spans. A default value of one indicates
    /// that this table cell will only span across one row within the 
    /// maximum number of rows the table permits.
    /// </summary>
    /// <value>Number of rows to span</value>
    uint RowSpan { get; set; }

    bool Selected { get; set; }

    /// <summary>
    /// All of the styles that make up a table cell - each border edge,
    /// adjustable padding margins, and background fill.
    /// </summary>
    ITableCellStyle Style { get; set; }

    /// <summary>
    /// A stable key used for lookups with ElementAt by id.
    /// </summary>
    string UniqueKey { get; }

    bool TextShadow { get; set; }

    bool VerticalMerge { get; set; }

    /// <summary>
    /// Scales the text size by the given factor, using themeStyle for text that has no explicit
    /// size.
    /// </summary>
    void ScaleText(float scale, IBlockStyle themeStyle);
}
