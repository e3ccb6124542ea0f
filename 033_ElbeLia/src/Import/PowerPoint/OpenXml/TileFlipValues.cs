/*
 * Lists tile flip modes whose values work as bits: Horizontal is 1, Vertical is 2,
 * HorizontalAndVertical is 3 (equal to 1 | 2), and None is 0.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

/// <summary>Defines the TileFlipValues Type.</summary>
public enum TileFlipValues
{
    [System.ComponentModel.Description("x")]
    Horizontal = 1,

    [System.ComponentModel.Description("xy")]
    HorizontalAndVertical = 3,

    [System.ComponentModel.Description("none")]
    None = 0,

    [System.ComponentModel.Description("y")]
    Vertical = 2
}
