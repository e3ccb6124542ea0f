/*
 * One gradient stop: a ratio byte followed by a color whose encoding depends on the shape tag
 * being processed.
 */
using System.Drawing;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// GradientRecord
    /// </summary>
    public sealed class GradientRecord : IBitStreamWriteable, IBitStreamReadable
    {
        byte _ratio;
        Color _color;

        public GradientRecord()
        {
        }

        public GradientRecord(byte ratio, Color color)
        {
            _ratio = ratio;
            _color = color;
        }

        public byte Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        public System.Drawing.Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void Write(BitStreamWriter writer)
        {
            writer.Write(_ratio);
            // The flag is true when Context["tag"] is a DefineShape3 or its subclass DefineShape4,
            // and false for DefineShape and DefineShape2. Read tests the same condition, so both
            // sides agree on the color layout.
            Zaldaren.SwfSource.SwfUtility.Write(writer, _color, writer.Context["tag"] is DefineShape3);
        }

        public void Read(BitStreamReader reader)
        {
            _ratio = reader.ReadByte();
            _color = SwfUtility.ReadColor(reader, reader.Context["tag"] is DefineShape3);
        }
    }
}
