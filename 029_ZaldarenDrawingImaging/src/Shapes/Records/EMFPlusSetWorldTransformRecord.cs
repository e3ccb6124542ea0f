/*
 * Wraps a set-world-transform record whose data is a single matrix read by
 * RecordDataReaders.ReadMatrix; the original bytes are kept for GetRecordData.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusSetWorldTransformRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.SetWorldTransform;

    public Matrix TransformMatrix { get; private set; }

    public EmfPlusSetWorldTransformRecord(byte[] data)
    {
        byteData = data;
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                TransformMatrix = RecordDataReaders.ReadMatrix(reader);
            }
        }
    }

    /// <summary>
    /// Flags are written as 0 because the constructor takes no flags; the payload is the stored
    /// bytes.
    /// </summary>
    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = byteData.Length,
            Data = byteData
        };
}
