using Zaldaren;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Enums;
using System;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableCellStyle : ICloneable, IXSerializable, IXElementCreator
{
    /// <summary>
    /// Does any of the four borders have a style that's different than the
    /// default border style? Default border style is defined as:
    ///     - Black
    ///     - Width of 1pt
    ///     - Solid
    /// </summary>
    bool HasCustomBorderStyle { get; }

    /// <summary>
    /// Fill and margins are read-only references, so change them in place.
    /// </summary>
    ITableCellBackgroundStyle Background { get; }

    IMargins Margins { get; }

    /// <summary>
    /// Each edge holds its own style object; neighboring cells that share an edge keep separate
    /// copies.
    /// </summary>
    ITableBorderStyle BottomBorder { get; set; }

    ITableBorderStyle LeftBorder { get; set; }

    ITableBorderStyle RightBorder { get; set; }

    TextDirection TextDirection { get; set; }

    ITableBorderStyle TopBorder { get; set; }

    VerticalAlign VerticalAlign { get; set; }
}
