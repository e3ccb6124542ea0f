using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_MODIFYWORLDTRANSFORM (MS-EMF 2.3.12.1): an XForm and how it changes the world transform (1 identity, 2 left-multiply, 3 right-multiply, 4 set).
/// </summary>
public class ModifyWorldTransformRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfModifyWorldTransform;

    public Matrix TransformMatrix { get; }

    public uint ModifyWorldTransformMode { get; }

    public ModifyWorldTransformRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        TransformMatrix = RecordDataReaders.ReadMatrix(reader);
        ModifyWorldTransformMode = reader.ReadUInt32();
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
