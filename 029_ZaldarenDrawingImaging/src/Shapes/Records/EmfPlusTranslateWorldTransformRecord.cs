using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EmfPlusTranslateWorldTransform (MS-EMFPLUS 2.3.9.7): moves the world transform by dx, dy; flag 0x2000 chooses whether the move is post-multiplied.
/// </summary>
public class EmfPlusTranslateWorldTransformRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flags;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.TranslateWorldTransform;

    public Matrix TranslateMatrix { get; }

    public bool PostMultiplied { get; }

    public EmfPlusTranslateWorldTransformRecord(int flags, byte[] data)
    {
        byteData = data;
        this.flags = flags;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        PostMultiplied = (flags & 0x2000) != 0;
        TranslateMatrix = new Matrix();
        TranslateMatrix.Translate(reader.ReadSingle(), reader.ReadSingle());
    }

    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flags,
            DataSize = byteData.Length,
            Data = byteData
        };
}
