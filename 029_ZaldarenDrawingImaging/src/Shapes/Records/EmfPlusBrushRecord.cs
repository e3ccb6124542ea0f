/*
 * Parses a brush object: version, brush type, then data for that type, which is an ARGB color for
 * solid brushes and a gradient structure for linear-gradient brushes.
 */
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusBrushRecord
{
    public uint Version { get; private set; }
    public EmfPlusBrushType Type { get; internal set; }
    public Color SolidBrushColor { get; internal set; }
    public EmfPlusLinearGradientBrushData LinearGradientBrushData { get; internal set; }

    public EmfPlusBrushRecord() { }

    public EmfPlusBrushRecord(byte[] data)
    {
        using var memoryStream = new MemoryStream(data);
        using var reader = new BinaryReader(memoryStream);
        ReadData(reader);
    }

    public EmfPlusBrushRecord(BinaryReader reader)
    {
        ReadData(reader);
    }

    private void ReadData(BinaryReader reader)
    {
        Version = reader.ReadUInt32();
        Type = (EmfPlusBrushType)reader.ReadUInt32();

        // Other brush types read nothing after the type field, so SolidBrushColor and
        // LinearGradientBrushData keep their defaults. With the reader constructor, the rest of
        // such a brush stays unread in the caller's stream.
        switch (Type)
        {
            case EmfPlusBrushType.BrushTypeSolidColor:
                {
                    SolidBrushColor = RecordDataReaders.ReadEmfPlusARGB(reader);
                    break;
                }
            case EmfPlusBrushType.BrushTypeLinearGradient:
                {
                    LinearGradientBrushData = new EmfPlusLinearGradientBrushData(reader);
                    break;
                }
        }
    }
}
