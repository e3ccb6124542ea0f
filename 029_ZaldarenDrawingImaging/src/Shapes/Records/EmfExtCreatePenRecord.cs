/*
 * Parses an extended pen-creation record in a fixed order: object index, DIB header offset and
 * size, DIB bits offset and size, then a LogPenExRecord read from the same reader. GetRecordData
 * returns the original payload unchanged, whatever the properties are later set to.
 */
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfExtCreatePenRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfExtCreatePen;

    public uint PenIndex { get; internal set; }
    public uint DIBHeaderOffset { get; internal set; }
    public uint DIBHeaderSize { get; internal set; }
    public uint DIBBitsOffset { get; internal set; }
    public uint DIBBitsSize { get; internal set; }
    public LogPenExRecord PenRecord { get; internal set; }

    public EmfExtCreatePenRecord() { }
    public EmfExtCreatePenRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        // The five ReadUInt32 calls use four bytes each, so the pen structure starts at byte 20 of
        // the payload.
        PenIndex = reader.ReadUInt32();
        DIBHeaderOffset = reader.ReadUInt32();
        DIBHeaderSize = reader.ReadUInt32();
        DIBBitsOffset = reader.ReadUInt32();
        DIBBitsSize = reader.ReadUInt32();
        PenRecord = new LogPenExRecord(reader);
    }

    public MetafileRecord GetRecordData()
    {
        return new MetafileRecord
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = byteData.Length,
            Data = byteData
        };
    }
}
