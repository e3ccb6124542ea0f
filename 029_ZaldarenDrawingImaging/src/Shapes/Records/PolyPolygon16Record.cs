using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_POLYPOLYGON16 (MS-EMF 2.3.5.28): the bounds, the number of polygons and of points, the point count of each polygon, then all points as 16-bit PointS.
/// </summary>
public class PolyPolygon16Record : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfPolyPolygon16;

    public Rectangle Bounds { get; }

    public uint NumberOfPolygons { get; }

    public List<uint> PolygonPointCount { get; }

    public List<Point> APoints { get; }

    public PolyPolygon16Record(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Bounds = RecordDataReaders.ReadRectL(reader);
        NumberOfPolygons = reader.ReadUInt32();
        var count = reader.ReadUInt32();
        PolygonPointCount = new List<uint>((int)NumberOfPolygons);
        for (var i = 0; i < NumberOfPolygons; i++)
        {
            PolygonPointCount.Add(reader.ReadUInt32());
        }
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
