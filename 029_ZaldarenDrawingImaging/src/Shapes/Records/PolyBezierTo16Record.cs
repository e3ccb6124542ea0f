using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_POLYBEZIERTO16 (MS-EMF 2.3.5.19): the bounds, then the Bezier points (three a curve) as 16-bit PointS, starting from the current position.
/// </summary>
public class PolyBezierTo16Record : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfPolyBezierTo16;

    public Rectangle Bounds { get; }

    public List<Point> APoints { get; }

    public PolyBezierTo16Record(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Bounds = RecordDataReaders.ReadRectL(reader);
        var count = reader.ReadUInt32();
        APoints = new List<Point>((int)count);
        for (var i = 0; i < count; i++)
        {
            APoints.Add(new Point(reader.ReadInt16(), reader.ReadInt16()));
        }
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
