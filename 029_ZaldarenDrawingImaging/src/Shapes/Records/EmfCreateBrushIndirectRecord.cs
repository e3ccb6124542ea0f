/*
 * Parses a brush-creation record, which holds a 32-bit object index followed by a LogBrushEx read
 * from the same reader, and keeps the original bytes for GetRecordData.
 */
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfCreateBrushIndirectRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfCreateBrushIndirect;

    public uint BrushIndex { get; set; }
    public LogBrushEx LogBrush { get; set; }

    public EmfCreateBrushIndirectRecord() { }
    public EmfCreateBrushIndirectRecord(byte[] data)
    {
        // The array is stored, not copied. Setting BrushIndex or LogBrush never changes the bytes
        // GetRecordData returns.
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        BrushIndex = reader.ReadUInt32();
        LogBrush = new LogBrushEx(reader);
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
