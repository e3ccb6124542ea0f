using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_SETWINDOWORGEX (MS-EMF 2.3.11.31): the window origin, a PointL.
/// </summary>
public class SetWindowOrgExRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfSetWindowOrgEx;

    public Point Origin { get; }

    public SetWindowOrgExRecord(byte[] data)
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
