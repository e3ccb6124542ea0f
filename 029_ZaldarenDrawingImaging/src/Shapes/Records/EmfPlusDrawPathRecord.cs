/*
 * Parses a draw-path record. The low byte of the flags names the path object, and the first four
 * bytes of the data give the pen id. Only that uint is read; the full byte array and the flags are
 * kept so GetRecordData can emit the record as received.
 */
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusDrawPathFlags
{
    private readonly int flagValue;

    /// <summary>
    /// Example: flags 0x8005 give path object id 5, because bits above the low byte are masked off.
    /// </summary>
    public int PathObjectId => flagValue & 0xFF;

    public EmfPlusDrawPathFlags(int flags) => flagValue = flags;
}

public class EmfPlusDrawPathRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flagData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.DrawPath;

    public EmfPlusDrawPathFlags Flags { get; internal set; }

    public uint PenId { get; internal set; }

    public EmfPlusDrawPathRecord()
    {
    }

    public EmfPlusDrawPathRecord(int flags, byte[] data)
    {
        byteData = data;
        flagData = flags;
        Flags = new EmfPlusDrawPathFlags(flags);
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                PenId = reader.ReadUInt32();
            }
        }
    }

    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flagData,
            DataSize = byteData.Length,
            Data = byteData
        };
}
