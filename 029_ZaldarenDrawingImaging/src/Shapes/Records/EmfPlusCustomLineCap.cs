/*
 * Reads size, version and cap data type, then parses default or adjustable-arrow cap data. For any
 * other type CustomLineCapData stays null, so callers must check its runtime type.
 */
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusCustomLineCap
{
    public uint Size { get; private set; }
    public uint Version { get; private set; }
    public EmfPlusCustomLineCapDataType Type { get; }
    public object? CustomLineCapData { get; private set; }

    public EmfPlusCustomLineCap(BinaryReader reader)
    {
        Size = reader.ReadUInt32();
        Version = reader.ReadUInt32();
        Type = (EmfPlusCustomLineCapDataType)reader.ReadInt32();

        if (Type == EmfPlusCustomLineCapDataType.Default)
        {
            CustomLineCapData = new EmfPlusCustomLineCapData(reader);
        }
        else if (Type == EmfPlusCustomLineCapDataType.AdjustableArrow)
        {
            CustomLineCapData = new EmfPlusCustomLineCapArrowData(reader);
        }
    }
}
