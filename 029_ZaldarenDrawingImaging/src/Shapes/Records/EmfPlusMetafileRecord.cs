/*
 * Parses a metafile image body: it skips two four-byte fields and keeps everything after them as
 * MetafileData, read through RecordDataReaders.ReadRemainingBytes.
 */
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusMetafileRecord
{
    public byte[] MetafileData { get; internal set; }

    public EmfPlusMetafileRecord()
    {
    }

    public EmfPlusMetafileRecord(byte[] data)
    {
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                ReadData(reader);
            }
        }
    }

    public EmfPlusMetafileRecord(BinaryReader reader)
    {
        ReadData(reader);
    }

    private void ReadData(BinaryReader reader)
    {
        // These eight bytes are read only to move past them; their values are not stored.
        var wmpType = reader.ReadBytes(4);
        var metafileDataSize = reader.ReadBytes(4);
        MetafileData = RecordDataReaders.ReadRemainingBytes(reader);
    }
}
