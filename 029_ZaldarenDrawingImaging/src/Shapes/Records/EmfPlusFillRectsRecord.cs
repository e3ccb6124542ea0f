/*
 * Parses a fill-rects record. The data starts with either an inline color or a brush id, chosen by
 * the 0x8000 flag, then a uint count, then that many rectangles. Each rectangle is read in
 * compressed form or as floats, depending on the 0x4000 flag. The parsed rectangles go into one
 * list, and the raw flags and bytes are kept for GetRecordData.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The EmfPlusFillRects record is an EMF+ Vector Image Record (section 2.3.7.6) that defines an object that fills the interior of one or more rectangles by using a brush.
/// </summary>
public class EmfPlusFillRectsRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flagData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.FillRects;

    public EmfPlusFillRectsFlags Flags { get; internal set; }

    public uint Size { get; private set; }

    public uint DataSize { get; private set; }

    public uint BrushId { get; internal set; }

    public Color BrushColor { get; internal set; }

    public uint Count { get; internal set; }

    /// <summary>
    /// Rects and rects are the same list, so internal code can fill it after using the
    /// parameterless constructor.
    /// </summary>
    public List<RectangleF> Rects => rects;

    internal readonly List<RectangleF> rects = new List<RectangleF>();

    public EmfPlusFillRectsRecord()
    {
    }

    public EmfPlusFillRectsRecord(int flags, byte[] data)
    {
        byteData = data;
        flagData = flags;
        Flags = new EmfPlusFillRectsFlags(flags);
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                if (Flags.IsEmfPlusARGBObject)
                    BrushColor = RecordDataReaders.ReadEmfPlusARGB(reader);
                else
                    BrushId = reader.ReadUInt32();
                Count = reader.ReadUInt32();

                // A count of 0 leaves Rects empty; the compression flag is tested for each
                // rectangle but has the same value for all of them.
                for (int i = 0; i < Count; ++i)
                {
                    if (Flags.RectDataIsCompressed)
                        Rects.Add(RecordDataReaders.ReadEmfPlusRect(reader));
                    else
                        Rects.Add(RecordDataReaders.ReadEmfPlusRectF(reader));
                }
            }
        }
    }

    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flagData,
            DataSize = byteData.Length,
            Data = byteData
        };
}
