/*
 * Represents a figure-closing record with no payload. Each GetRecordData call returns a new record
 * with empty Data and a DataSize of 0x8.
 */
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class CloseFigureRecord : IShapeMetafileRecord
{
    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfCloseFigure;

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
