using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Defines an object that draws the specified image using a parallelogram. The four corners of the parallelogram passed as a three-element array of points.
/// </summary>
public class EmfPlusDrawImagePointsRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flagData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.DrawImagePoints;

    /// <summary>
    /// Contains a bitflag field that specifies how this record is interpreted.
    /// </summary>
    public EmfPlusDrawImagePointsFlags Flags { get; internal set; }

    /// <summary>
    /// Contains an unsigned integer that specifies the index of an image attributes object in the EMF+ object table. 
    /// This object MUST be an image attributes object. 
    /// This object contains color adjustment information for the image. 
    /// If this value is undefined (64), the source image is drawn with no image attributes.
    /// </summary>
    public uint ImageAttributesId { get; internal set; }

    /// <summary>
    /// Contains a signed integer that defines the units of measure for the rectangle specified by SrcRect. 
    /// The unit value MUST be in the EmfPlusUnitType. 
    /// If the image contains resolution information in its file format, UnitPixel can be specified to draw the image at its default resolution.
    /// </summary>
    public EmfPlusUnitType SrcUnit { get; internal set; }

    /// <summary>
    /// Contains a RectF that defines the source rectangle within the image to be drawn.
    /// </summary>
    public RectangleF SrcRect { get; internal set; }

    /// <summary>
    /// Contains an unsigned integer that specifies the number of points in the PointData array.
    /// </summary>
    public uint Count { get; internal set; }

    /// <summary>
    /// Contains either Count points of PointF or Count points of PointR objects. 
    /// PointR objects if Flags.C == 1, otherwise PointF objects.
    /// Each point coordinate is relative to the SrcRect.
    /// </summary>
    public PointF[] PointData { get; internal set; }

    /// <summary>
    /// Bounds is the axis-aligned box around the points; with corners (0,0), (10,0), (0,5) it is
    /// (0,0,10,5). It throws when PointData is null, which happens when the relative flag is set.
    /// </summary>
    public RectangleF Bounds => new RectangleF(PointData.Min(p => p.X), PointData.Min(p => p.Y), PointData.Max(p => p.X) - PointData.Min(p => p.X), PointData.Max(p => p.Y) - PointData.Min(p => p.Y));

    internal EmfPlusDrawImagePointsRecord()
    {

    }

    public EmfPlusDrawImagePointsRecord(int flags, byte[] data)
    {
        byteData = data;
        flagData = flags;
        Flags = new EmfPlusDrawImagePointsFlags(flags);
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                ImageAttributesId = reader.ReadUInt32();
                SrcUnit = (EmfPlusUnitType)reader.ReadInt32();
                SrcRect = RecordDataReaders.ReadEmfPlusRectF(reader);
                // Count is stored but not used to size the array; exactly three points are read
                // whatever it says.
                Count = reader.ReadUInt32();
                // Relative (PointR) coordinates are not decoded, so with that flag set PointData
                // stays null.
                if (!Flags.PointsUseRelativeCoordinates)
                {
                    PointData = new PointF[3];
                    // Compressed points are read as 16-bit integer pairs, uncompressed ones as
                    // 32-bit floats, so the flag decides how many bytes each point takes.
                    if (Flags.CompressedPointData)
                    {
                        PointData[0] = RecordDataReaders.ReadEmfPlusPoint(reader);
                        PointData[1] = RecordDataReaders.ReadEmfPlusPoint(reader);
                        PointData[2] = RecordDataReaders.ReadEmfPlusPoint(reader);
                    }
                    else
                    {
                        PointData[0] = RecordDataReaders.ReadEmfPlusPointF(reader);
                        PointData[1] = RecordDataReaders.ReadEmfPlusPointF(reader);
                        PointData[2] = RecordDataReaders.ReadEmfPlusPointF(reader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the original flags and payload, so the record round-trips byte for byte.
    /// </summary>
    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flagData,
            DataSize = byteData.Length,
            Data = byteData
        };
}
