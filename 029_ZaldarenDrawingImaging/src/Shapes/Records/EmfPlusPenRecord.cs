/*
 * Parses a pen object: a version, a type word, then pen data and a brush. The pen data and brush
 * are read one after the other from the same reader, so the brush begins wherever EmfPlusPenData
 * stopped reading.
 */
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusPenRecord
{
    //Version Number for how to read the PenData
    public uint Version { get; private set; }
    public uint Type { get; private set; }
    public EmfPlusPenData PenData { get; internal set; }
    public EmfPlusBrushRecord Brush { get; internal set; }
    public EmfPlusPenRecord()
    {
    }

    public EmfPlusPenRecord(byte[] data)
    {
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                Version = reader.ReadUInt32();
                Type = reader.ReadUInt32();
                PenData = new EmfPlusPenData(reader);
                Brush = new EmfPlusBrushRecord(reader);
            }
        }
    }
}
