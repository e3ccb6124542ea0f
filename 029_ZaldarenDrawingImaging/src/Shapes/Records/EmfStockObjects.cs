namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The stock objects a select-object record names by an index with the high bit set (MS-EMF
/// StockObject).
/// </summary>
public enum EmfStockObjects : uint
{
    WhiteBrush = 0x80000000,
    LBGrayBrush = 0x80000001,
    GrayBrush = 0x80000002,
    DkGrayBrush = 0x80000003,
    BlackBrush = 0x80000004,
    NullBrush = 0x80000005,
    WhitePen = 0x80000006,
    BlackPen = 0x80000007,
    NullPen = 0x80000008,
}
