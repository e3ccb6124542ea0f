/*
 * Parses an object record by choosing a parser from the object type held in bits 8-14 of the
 * flags. Brush, image, path and pen data are each parsed from the whole data array. Any other type
 * leaves ObjectData null. The raw flags and bytes are kept so GetRecordData can emit the record
 * again.
 */
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusObjectRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flagData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.Object;

    public EmfPlusObjectFlags Flags { get; internal set; }

    public int TotalObjectSize { get; set; }

    public int DataSize { get; set; }

    public object ObjectData { get; internal set; }

    public EmfPlusObjectRecord()
    {
    }

    public EmfPlusObjectRecord(int flags, byte[] data)
    {
        byteData = data;
        flagData = flags;
        Flags = new EmfPlusObjectFlags(flags);
        // Example: flags 0x0203 give type value 2 and object id 3; the runtime type of ObjectData
        // then tells callers which parser ran.
        switch (Flags.ObjectType)
        {
            case EmfPlusObjectType.Brush:
                ObjectData = new EmfPlusBrushRecord(data);
                break;
            case EmfPlusObjectType.Image:
                ObjectData = new EmfPlusImageRecord(data);
                break;
            case EmfPlusObjectType.Path:
                ObjectData = new EmfPlusPathRecord(data);
                break;
            case EmfPlusObjectType.Pen:
                ObjectData = new EmfPlusPenRecord(data);
                break;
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
