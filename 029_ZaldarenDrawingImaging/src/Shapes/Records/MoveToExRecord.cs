using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_MOVETOEX (MS-EMF 2.3.11.4): the new drawing position, a PointL.
/// </summary>
public class MoveToExRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfMoveToEx;

    public Point Offset { get; }

    public MoveToExRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Offset = new Point(reader.ReadInt32(), reader.ReadInt32());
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
