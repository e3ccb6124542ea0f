namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Why a metafile record did not become a shape.
/// </summary>
public enum ErrorType
{
    RecordDataMarshalFailure,
    UnsupportedRecordType,
    RecordCreateFailure,
    RecordParseFailure,
}
