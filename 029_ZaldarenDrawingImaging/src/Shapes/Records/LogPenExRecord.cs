using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// An EMF LogPenEx (MS-EMF 2.2.20): the pen style, width, brush style, colour and hatch, then the
/// lengths of the dashes and gaps of a user style.
/// </summary>
public class LogPenExRecord
{
    public PenStyle PenStyle { get; }

    public uint PenWidth { get; }

    public uint BrushStyle { get; }

    public Color ColorRef { get; }

    public uint BrushHatch { get; }

    public uint[] StyleEntries { get; }

    public LogPenExRecord(BinaryReader reader)
    {
        PenStyle = new PenStyle(reader.ReadUInt32());
        PenWidth = reader.ReadUInt32();
        BrushStyle = reader.ReadUInt32();
        ColorRef = LogBrushEx.ReadColorRef(reader);
        BrushHatch = reader.ReadUInt32();
        var count = reader.ReadUInt32();
        StyleEntries = new uint[count];
        for (var i = 0; i < count; i++)
        {
            StyleEntries[i] = reader.ReadUInt32();
        }
    }
}
