using System;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// A record that could not be read: the record as the enumerator gave it, why it failed and the
/// exception, if one was thrown.
/// </summary>
public class ErrorRecord : IShapeMetafileRecord
{
    public Exception? Exception { get; set; }

    public ErrorType ErrorType { get; set; }

    public MetafileRecord RecordData { get; set; }

    public EmfPlusRecordType RecordType => RecordData.RecordType;

    public MetafileRecord GetRecordData() => RecordData;
}
