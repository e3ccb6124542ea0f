using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_RECTANGLE (MS-EMF 2.3.5.34): the box of the rectangle, a RectL with its right and bottom included.
/// </summary>
public class RectangleRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfRectangle;

    public Rectangle Box { get; }

    public RectangleRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Box = RecordDataReaders.ReadRectL(reader);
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
