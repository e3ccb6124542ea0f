using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// One record of a metafile as the enumerator gives it: its type, flags, data size in bytes and
/// data (null when the record has none).
/// </summary>
public class MetafileRecord
{
    public EmfPlusRecordType RecordType { get; set; }

    public int Flags { get; set; }

    public int DataSize { get; set; }

    public byte[]? Data { get; set; }
}
