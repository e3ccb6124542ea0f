/*
 * Decodes fill-rects flags: 0x8000 means the brush is an inline color, and 0x4000 means the
 * rectangles are stored in compressed form.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusFillRectsFlags
{
    internal const int ArgbObject = 0x8000;
    internal const int Compressed = 0x4000;

    private readonly int flagValue;

    public bool IsEmfPlusARGBObject => (flagValue & ArgbObject) != 0;

    public bool RectDataIsCompressed => (flagValue & Compressed) != 0;

    public EmfPlusFillRectsFlags(int flags) => flagValue = flags;
}
