/*
 * Lists nine anchor positions, each with a Description token, numbered as a 3 by 3 grid read row
 * by row from the top left. The row is value / 3 and the column is value % 3; for example,
 * BottomRight (8) gives row 2, column 2.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

/// <summary>Defines the RectangleAlignmentValues Type.</summary>
public enum RectangleAlignmentValues
{
    [System.ComponentModel.Description("b")]
    Bottom = 7,

    [System.ComponentModel.Description("bl")]
    BottomLeft = 6,

    [System.ComponentModel.Description("br")]
    BottomRight = 8,

    [System.ComponentModel.Description("ctr")]
    Center = 4,

    [System.ComponentModel.Description("l")]
    Left = 3,

    [System.ComponentModel.Description("r")]
    Right = 5,

    [System.ComponentModel.Description("t")]
    Top = 1,

    [System.ComponentModel.Description("tl")]
    TopLeft = 0,

    [System.ComponentModel.Description("tr")]
    TopRight = 2
}
