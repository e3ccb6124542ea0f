/*
 * Reads a bitmap object header of five 4-byte fields: width, height, stride, pixel format and data
 * type. Only when the data type is compressed does it keep the rest of the stream as
 * CompressedImageData. For any other type that property stays null and nothing after the 20-byte
 * header is read.
 */
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusBitmapRecord
{
    public int Width { get; internal set; }
    public int Height { get; internal set; }
    public int Stride { get; internal set; }
    public EmfPlusPixelFormatType PixelFormat { get; internal set; }
    public EmfPlusBitmapDataType Type { get; internal set; }
    public byte[]? CompressedImageData { get; internal set; }

    public EmfPlusBitmapRecord() { }

    public EmfPlusBitmapRecord(byte[] data)
    {
        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        ReadData(reader);
    }

    /// <summary>
    /// This reads from the caller's reader and leaves it positioned after what was consumed. The
    /// byte-array constructor uses its own stream instead.
    /// </summary>
    public EmfPlusBitmapRecord(BinaryReader reader)
    {
        ReadData(reader);
    }

    private void ReadData(BinaryReader reader)
    {
        Width = reader.ReadInt32();
        Height = reader.ReadInt32();
        Stride = reader.ReadInt32();
        PixelFormat = (EmfPlusPixelFormatType)reader.ReadUInt32();
        Type = (EmfPlusBitmapDataType)reader.ReadUInt32();

        if (Type == EmfPlusBitmapDataType.BitmapDataTypeCompressed)
        {
            CompressedImageData = RecordDataReaders.ReadRemainingBytes(reader);
        }
    }
}
