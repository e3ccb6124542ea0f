using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// An EMF LogBrushEx: the brush style, its colour (a ColorRef: red, green, blue, reserved) and
/// hatch (MS-EMF 2.2.12).
/// </summary>
public class LogBrushEx
{
    public uint BrushStyle { get; }

    public Color ColorRef { get; }

    public uint BrushHatch { get; }

    public LogBrushEx(BinaryReader reader)
    {
        BrushStyle = reader.ReadUInt32();
        ColorRef = ReadColorRef(reader);
        BrushHatch = reader.ReadUInt32();
    }

    internal static Color ReadColorRef(BinaryReader reader)
    {
        var red = reader.ReadByte();
        var green = reader.ReadByte();
        var blue = reader.ReadByte();
        reader.ReadByte();
        return Color.FromArgb(red, green, blue);
    }
}
