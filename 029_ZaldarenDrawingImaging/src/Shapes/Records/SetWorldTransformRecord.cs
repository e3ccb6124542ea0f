using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_SETWORLDTRANSFORM (MS-EMF 2.3.12.2): the world transform, an XForm of six floats.
/// </summary>
public class SetWorldTransformRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfSetWorldTransform;

    public Matrix TransformMatrix { get; }

    public SetWorldTransformRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        TransformMatrix = RecordDataReaders.ReadMatrix(reader);
    }

    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = byteData.Length,
            Data = byteData
        };
}
