using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// EMR_SETMAPMODE (MS-EMF 2.3.11.19): the mapping mode.
/// </summary>
public class SetMapModeRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfSetMapMode;

    public uint MapMode { get; }

    public SetMapModeRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        MapMode = reader.ReadUInt32();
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
