using System;
using Zaldaren.Utility;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Parses the header fields needed for sizing, and can patch the total byte size and record count
/// directly in the kept bytes.
/// </summary>
internal sealed class EmfHeaderRecord : IShapeMetafileRecord
{
    /// <summary>
    /// Byte positions of the size and count fields within the data after the type and size fields:
    /// two 16-byte rectangles, then signature and version (0x20 + 8 = 0x28), then the size (0x28 +
    /// 4 = 0x2C).
    /// </summary>
    private const int BytesCountOffset = 0x28;
    private const int RecordCountOffset = 0x2C;

    private readonly byte[] byteData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.EmfHeader;

    public Rectangle Bounds { get; }
    public Rectangle Frame { get; }
    public uint Bytes { get; private set; }
    public uint RecordCount { get; private set; }
    public uint HandleCount { get; private set; }
    public Point DeviceSize { get; }
    public Point DeviceSizeInMillimeters { get; }

    private Rectangle calculatedBounds = Rectangle.Empty;

    /// <summary>
    /// This is the calculated boundingbox (frame) for the metafile view.
    /// Please note, that we need to calculate the boundingbox because the metafile (file).Bounds property
    /// always returns Rectangle.Empty. So the accuracy of this calculated boundary is
    /// depending on the accuracy of the Frame property which we have read from the EMF+ header.
    /// </summary>
    public Rectangle CalculatedBounds
    {
        get
        {
            // An empty rectangle is also the "not yet computed" marker, so a result that is itself
            // empty is worked out again on every read.
            if (calculatedBounds.IsEmpty)
            {
                // Never divide by zero! Also note, that this scenario should never occur...
                // ...But let's do it nevertheless to make your ass safe from dying exceptions.
                PointF pixelPerMillimeter = new(
                    FloatingPointHelper.SafeDivide(DeviceSize.X, DeviceSizeInMillimeters.X),
                    FloatingPointHelper.SafeDivide(DeviceSize.Y, DeviceSizeInMillimeters.Y));

                // Bounds are divided by pixels per millimetre to give millimetres. Example: a
                // device 1920 px over 480 mm gives 4 px/mm, so a width of 400 becomes 100 mm.
                RectangleF logicalFrame = new(
                    FloatingPointHelper.SafeDivide(Bounds.X, pixelPerMillimeter.X),
                    FloatingPointHelper.SafeDivide(Bounds.Y, pixelPerMillimeter.Y),
                    FloatingPointHelper.SafeDivide(Bounds.Width, pixelPerMillimeter.X),
                    FloatingPointHelper.SafeDivide(Bounds.Height, pixelPerMillimeter.Y));

                // Frame is in hundredths of a millimetre, hence the factor of 100. Example: a
                // frame width of 20000 over 100 mm × 100 gives a scale of 2.
                PointF scale = new(
                    FloatingPointHelper.SafeDivide(Frame.Width, logicalFrame.Width * 100),
                    FloatingPointHelper.SafeDivide(Frame.Height, logicalFrame.Height * 100));

                // With an origin of 0 the offset divides by zero, and the result of SafeDivide
                // then decides the X or Y position.
                PointF delta = new(
                    FloatingPointHelper.SafeDivide(Frame.X, logicalFrame.X * 100),
                    FloatingPointHelper.SafeDivide(Frame.Y, logicalFrame.Y * 100));

                // Rounding to whole units can move each edge by up to half a unit.
                calculatedBounds = new(
                    (int)Math.Round(Bounds.X * delta.X),
                    (int)Math.Round(Bounds.Y * delta.Y),
                    (int)Math.Round(Bounds.Width * scale.X),
                    (int)Math.Round(Bounds.Height * scale.Y));
            }

            return calculatedBounds;
        }
    }

    /// <summary>
    /// Fields are read in their fixed order, so skipped fields still have to be consumed to keep
    /// later offsets right.
    /// </summary>
    public EmfHeaderRecord(byte[] data)
    {
        byteData = data;

        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        Bounds = RecordDataReaders.ReadRectL(reader);
        Frame = RecordDataReaders.ReadRectL(reader);
        _ = reader.ReadUInt32();        // Signature
        _ = reader.ReadUInt32();        // Version
        Bytes = reader.ReadUInt32();
        RecordCount = reader.ReadUInt32();
        // The handle count is 16 bits wide, and the 16 reserved bits after it keep the next field
        // 4-byte aligned.
        HandleCount = reader.ReadUInt16();
        _ = reader.ReadUInt16();        // Reserved
        _ = reader.ReadUInt32();        // Description string length
        _ = reader.ReadUInt32();        // Description string offset
        _ = reader.ReadUInt32();        // Palette entries count

        // The device size in pixels and then in millimetres follow right after the palette entry
        // count.
        DeviceSize = RecordDataReaders.ReadEmfSizeL(reader);
        DeviceSizeInMillimeters = RecordDataReaders.ReadEmfSizeL(reader);
    }

    public MetafileRecord GetRecordData()
    {
        return new MetafileRecord
        {
            RecordType = RecordType,
            Flags = 0,
            DataSize = byteData.Length,
            Data = byteData
        };
    }

    /// <summary>
    /// Writes into the same array that GetRecordData returns, so the emitted header reflects the
    /// new total size.
    /// </summary>
    public void AdjustBytesData(uint newBytes)
    {
        Bytes = newBytes;

        // Now we also have to adjust the total bytes count in our byte representation...
        using var memoryStream = new MemoryStream(byteData);
        using var writer = new BinaryWriter(memoryStream);
        writer.Seek(BytesCountOffset, SeekOrigin.Begin);
        // Exactly four little-endian bytes are written; the array must be at least 0x2C bytes
        // long.
        writer.Write(newBytes);
    }

    /// <summary>
    /// Call this after adding or removing records so the header count matches the records written.
    /// </summary>
    public void AdjustRecordCountData(uint newCount)
    {
        RecordCount = newCount;

        // Now we also have to adjust the record count in our byte representation...
        using var memoryStream = new MemoryStream(byteData);
        using var writer = new BinaryWriter(memoryStream);
        writer.Seek(RecordCountOffset, SeekOrigin.Begin);
        // Four bytes at 0x2C; the array must hold at least 0x30 bytes.
        writer.Write(newCount);
    }
}
