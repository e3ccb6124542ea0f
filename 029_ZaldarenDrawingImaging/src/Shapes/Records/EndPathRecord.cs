using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EndPathRecord : IShapeMetafileRecord
{
    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfEndPath;

    public MetafileRecord GetRecordData()
    {
        // The record holds only its type and size fields.
        return new MetafileRecord
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = 0x8,
            Data = []
        };
    }
}
