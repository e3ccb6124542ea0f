/*
 * Decodes draw-image-points flags: 0x4000 selects compressed points, 0x2000 an effect and 0x0800
 * relative points, and the low byte is the image object id; for example, 0x4003 means compressed
 * with id 3.
 */
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusDrawImagePointsFlags
{
    internal const int Compressed = 0x4000;
    internal const int Effect = 0x2000;
    internal const int Relative = 0x0800;

    private readonly int flagValue;

    public bool CompressedPointData => (flagValue & Compressed) != 0;

    public bool HasEffect => (flagValue & Effect) != 0;

    public bool PointsUseRelativeCoordinates => (flagValue & Relative) != 0;

    public int ObjectId => flagValue & 0xFF;

    public EmfPlusDrawImagePointsFlags(int flags) => flagValue = flags;
}
