/*
 * Parses pen data from a reader shared with EmfPlusPenRecord. The flags, unit and width are always
 * present, and each optional field follows only if its flag bit is set. Fields are read in the
 * order of their bits, from transform up to custom end cap, so reordering these checks would
 * misalign every later field and the brush read after this. An absent field keeps its default, so
 * enum and float values read as 0 and the matrix and lists as null.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusPenData
{
    public EmfPlusPenDataFlags PenDataFlags { get; internal set; }
    public EmfPlusUnitType PenUnit { get; internal set; }
    public float PenWidth { get; internal set; }
    public Matrix TransformMatrix { get; internal set; }
    public EmfPlusLineCapType StartCap { get; internal set; }
    public EmfPlusLineCapType EndCap { get; internal set; }
    public EmfPlusLineJoinType Join { get; internal set; }
    public float MiterLimit { get; internal set; }
    public EmfPlusLineStyle LineStyle { get; internal set; }
    public EmfPlusDashedLineCapType DashedLineCapType { get; internal set; }
    public float DashOffset { get; internal set; }
    public List<float> DashedLineData { get; internal set; }
    public EmfPlusPenAlignment PenAlignment { get; internal set; }
    public List<float> CompoundLineData { get; internal set; }
    public EmfPlusCustomLineCap CustomStartCapData { get; internal set; }
    public EmfPlusCustomLineCap CustomEndCapData { get; internal set; }

    public EmfPlusPenData()
    {
    }

    public EmfPlusPenData(BinaryReader reader)
    {
        // The flags come first because every later read depends on them.
        PenDataFlags = new EmfPlusPenDataFlags(reader.ReadUInt32());
        PenUnit = (EmfPlusUnitType)reader.ReadUInt32();
        PenWidth = reader.ReadSingle();
        // Example: flags 0x00000003 read a matrix and then a start cap, right after the width.
        if (PenDataFlags.HasTransform)
            TransformMatrix = RecordDataReaders.ReadMatrix(reader);
        if (PenDataFlags.HasStartCap)
            StartCap = (EmfPlusLineCapType)reader.ReadInt32();
        if (PenDataFlags.HasEndCap)
            EndCap = (EmfPlusLineCapType)reader.ReadInt32();
        if (PenDataFlags.HasJoin)
            Join = (EmfPlusLineJoinType)reader.ReadInt32();
        if (PenDataFlags.HasMiterLimit)
            MiterLimit = reader.ReadSingle();
        if (PenDataFlags.HasLineStyle)
            LineStyle = (EmfPlusLineStyle)reader.ReadInt32();
        if (PenDataFlags.HasDashedLineCap)
            DashedLineCapType = (EmfPlusDashedLineCapType)reader.ReadInt32();
        if (PenDataFlags.HasDashedLineOffset)
            DashOffset = reader.ReadSingle();
        if (PenDataFlags.HasDashedLine)
            DashedLineData = RecordDataReaders.ReadVariableLengthFloatCollection(reader);
        if (PenDataFlags.HasNonCenter)
            PenAlignment = (EmfPlusPenAlignment)reader.ReadInt32();
        if (PenDataFlags.HasCompoundLine)
            CompoundLineData = RecordDataReaders.ReadVariableLengthFloatCollection(reader);
        // The custom caps come last and are parsed from the same reader, so the reader ends after
        // the end cap.
        if (PenDataFlags.HasCustomStartCap)
            CustomStartCapData = new EmfPlusCustomLineCap(reader);
        if (PenDataFlags.HasCustomEndCap)
            CustomEndCapData = new EmfPlusCustomLineCap(reader);
    }
}
