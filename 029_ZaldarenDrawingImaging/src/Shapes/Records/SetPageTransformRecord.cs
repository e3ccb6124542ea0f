using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EmfPlusSetPageTransform (MS-EMFPLUS 2.3.9.5): the page scale (the unit travels in the record's flags).
/// </summary>
public class SetPageTransformRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.SetPageTransform;

    public float PageScale { get; }

    public SetPageTransformRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        PageScale = reader.ReadSingle();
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
