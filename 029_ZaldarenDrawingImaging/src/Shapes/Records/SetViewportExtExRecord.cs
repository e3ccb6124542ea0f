using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_SETVIEWPORTEXTEX (MS-EMF 2.3.11.26): the viewport extent, a SizeL.
/// </summary>
public class SetViewportExtExRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfSetViewportExtEx;

    public Point Extent { get; }

    public SetViewportExtExRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Extent = RecordDataReaders.ReadEmfSizeL(reader);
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
