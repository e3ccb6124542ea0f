using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_SETVIEWPORTORGEX (MS-EMF 2.3.11.27): the viewport origin, a PointL.
/// </summary>
public class SetViewportOrgExRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfSetViewportOrgEx;

    public Point Origin { get; }

    public SetViewportOrgExRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Origin = new Point(reader.ReadInt32(), reader.ReadInt32());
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
