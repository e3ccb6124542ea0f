/*
 * Wraps a scale-world-transform record. The flags carry bit 0x2000 for post-multiplication, and
 * the data holds two floats, X scale then Y scale. These become an identity Matrix scaled by them.
 * The raw flags and bytes are kept so GetRecordData can emit the record unchanged.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusScaleWorldTransformRecord : IShapeMetafileRecord
{
    internal const int PostMultipliedFlag = 0x2000;
    private readonly byte[] byteData;
    private readonly int flags;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.ScaleWorldTransform;
    public Matrix ScaleMatrix { get; }
    /// <summary>
    /// Defines if the Scale should be applied before or after the current world transform is
    /// </summary>
    public bool PostMultiplied { get; private set; }

    public EmfPlusScaleWorldTransformRecord(int flags, byte[] data)
    {
        byteData = data;
        this.flags = flags;
        PostMultiplied = (flags & PostMultipliedFlag) != 0;
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                float sX = reader.ReadSingle();
                float sY = reader.ReadSingle();
                ScaleMatrix = new Matrix();
                // Example: sX 2 and sY 0.5 give Elements [2, 0, 0, 0.5, 0, 0].
                ScaleMatrix.Scale(sX, sY);
            }
        }
    }

    /// <summary>
    /// Returns the stored flags and bytes, not values rebuilt from ScaleMatrix.
    /// </summary>
    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flags,
            DataSize = byteData.Length,
            Data = byteData
        };
}
