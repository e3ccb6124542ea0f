using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// A metafile record read into its fields; GetRecordData gives it back as a record to play.
/// </summary>
public interface IShapeMetafileRecord
{
    EmfPlusRecordType RecordType { get; }

    MetafileRecord GetRecordData();
}
