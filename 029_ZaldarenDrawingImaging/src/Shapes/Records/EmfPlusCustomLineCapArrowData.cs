/*
 * Reads adjustable-arrow cap data as a fixed sequence of 4-byte fields followed by two points.
 * Moving any read shifts every field after it.
 */
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusCustomLineCapArrowData
{
    public float Width { get; private set; }
    public float Height { get; private set; }
    public float MiddleInset { get; private set; }
    public bool FillState { get; private set; }
    public EmfPlusLineCapType LineStartCap { get; private set; }
    public EmfPlusLineCapType LineEndCap { get; private set; }
    public EmfPlusLineJoinType LineJoin { get; private set; }
    public float LineMiterLimit { get; private set; }
    public float WidthScale { get; private set; }
    public PointF FillHotSpot { get; private set; }
    public PointF LineHotSpot { get; private set; }

    public EmfPlusCustomLineCapArrowData(BinaryReader reader)
    {
        Width = reader.ReadSingle();
        Height = reader.ReadSingle();
        MiddleInset = reader.ReadSingle();
        int fillState = reader.ReadInt32();
        // Any positive value means filled, and zero or a negative value gives false.
        FillState = fillState > 0;
        // Cap and join values are cast without a range check, so an unknown number is kept as an
        // undefined enum value.
        LineStartCap = (EmfPlusLineCapType)reader.ReadUInt32();
        LineEndCap = (EmfPlusLineCapType)reader.ReadUInt32();
        LineJoin = (EmfPlusLineJoinType)reader.ReadUInt32();
        LineMiterLimit = reader.ReadSingle();
        WidthScale = reader.ReadSingle();
        // The fill hot spot is read before the line hot spot, and both are read through
        // RecordDataReaders.
        FillHotSpot = RecordDataReaders.ReadEmfPlusPointF(reader);
        LineHotSpot = RecordDataReaders.ReadEmfPlusPointF(reader);
    }
}
