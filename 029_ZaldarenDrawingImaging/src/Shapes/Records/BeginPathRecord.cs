/*
 * Represents a path-start record with no payload. GetRecordData builds a new record with empty
 * Data and a fixed DataSize of 0x8.
 */
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class BeginPathRecord : IShapeMetafileRecord
{
    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfBeginPath;

    public MetafileRecord GetRecordData()
    {
        return new MetafileRecord
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = 0x8,
            Data = []
        };
    }
}
