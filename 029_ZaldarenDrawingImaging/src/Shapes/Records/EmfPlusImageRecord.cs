/*
 * Parses an image object: a version, an image type, then a bitmap or metafile body depending on
 * the type, while any other type throws. It can read from its own byte array or continue on a
 * reader shared with an enclosing parser. In both cases exactly one of BitmapRecord and
 * MetafileRecord is set.
 */
using System;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusImageRecord
{
    public uint Version { get; private set; }
    public EmfPlusImageDataType Type { get; internal set; }
    public EmfPlusBitmapRecord? BitmapRecord { get; internal set; }
    public EmfPlusMetafileRecord? MetafileRecord { get; internal set; }

    public EmfPlusImageRecord()
    {
    }

    public EmfPlusImageRecord(byte[] data)
    {
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                ReadData(reader);
            }
        }
    }

    /// <summary>
    /// Leaves the shared reader wherever the nested parser stops.
    /// </summary>
    public EmfPlusImageRecord(BinaryReader reader)
    {
        ReadData(reader);
    }

    private void ReadData(BinaryReader reader)
    {
        Version = reader.ReadUInt32();
        Type = (EmfPlusImageDataType)reader.ReadUInt32();
        switch (Type)
        {
            case EmfPlusImageDataType.ImageDataTypeBitmap:
                BitmapRecord = new EmfPlusBitmapRecord(reader);
                break;
            case EmfPlusImageDataType.ImageDataTypeMetafile:
                MetafileRecord = new EmfPlusMetafileRecord(reader);
                break;
            default:
                throw new Exception("Unsupported Image Record found.");
        }
    }
}
