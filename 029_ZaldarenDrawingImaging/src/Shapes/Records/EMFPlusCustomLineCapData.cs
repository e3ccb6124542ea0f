/*
 * Parses the data block of a custom line cap from a reader positioned at its start. It reads a
 * flags word, the base cap and inset, the stroke caps, join, miter limit, width scale and two hot
 * spots, then up to two embedded paths. Each path is present only when its flag bit is set. A path
 * is stored as an int32 byte count followed by that many bytes, which are handed to
 * EmfPlusPathRecord.
 */
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusCustomLineCapData
{
    public EmfPlusLineCapType BaseCap { get; private set; }
    public float BaseInset { get; private set; }
    public EmfPlusCustomLineCapDataFlags Flags { get; }
    public PointF FillHotSpot { get; private set; }
    public EmfPlusPathRecord? FillPath { get; private set; }
    public PointF StrokeHotSpot { get; private set; }
    public EmfPlusPathRecord? LinePath { get; private set; }
    public EmfPlusLineCapType StrokeEndCap { get; private set; }
    public float StrokeMiterLimit { get; private set; }
    public EmfPlusLineJoinType StrokeJoin { get; private set; }
    public EmfPlusLineCapType StrokeStartCap { get; private set; }
    public float WidthScale { get; private set; }

    public EmfPlusCustomLineCapData(BinaryReader reader)
    {
        // Flags is read first because it decides whether the two size-prefixed path blocks at the
        // end exist.
        Flags = new EmfPlusCustomLineCapDataFlags(reader.ReadUInt32());
        BaseCap = (EmfPlusLineCapType)reader.ReadUInt32();
        BaseInset = reader.ReadSingle();
        StrokeStartCap = (EmfPlusLineCapType)reader.ReadUInt32();
        StrokeEndCap = (EmfPlusLineCapType)reader.ReadUInt32();
        StrokeJoin = (EmfPlusLineJoinType)reader.ReadUInt32();
        StrokeMiterLimit = reader.ReadSingle();
        WidthScale = reader.ReadSingle();
        FillHotSpot = RecordDataReaders.ReadEmfPlusPointF(reader);
        StrokeHotSpot = RecordDataReaders.ReadEmfPlusPointF(reader);
        // The fill path comes before the line path; swapping these two blocks would give each
        // parser the other's bytes.
        if (Flags.HasFillPath)
        {
            int dataSize = reader.ReadInt32();
            byte[] data = reader.ReadBytes(dataSize);
            FillPath = new EmfPlusPathRecord(data);
        }

        if (Flags.HasLinePath)
        {
            int dataSize = reader.ReadInt32();
            byte[] data = reader.ReadBytes(dataSize);
            LinePath = new EmfPlusPathRecord(data);
        }
    }
}
