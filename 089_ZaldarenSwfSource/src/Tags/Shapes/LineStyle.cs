using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// LineStyle
    /// </summary>
    public sealed class LineStyle : LineStyleBase, IBitStreamWriteable, IBitStreamReadable
    {
        System.Drawing.Color _color;
        /// <summary>
        /// Width is in SWF units (twips, 20 per pixel), stored as a 16-bit value.
        /// </summary>
        ushort _width;


        /// <summary>
        /// Create a new instance of the LineStyle class
        /// </summary>
        public LineStyle()
        {
        }

        /// <summary>
        /// Create a new instance of the LineStyle class
        /// </summary>
        /// <param name="width">width</param>
        /// <param name="c">color</param>
        public LineStyle(ushort width, System.Drawing.Color c)
        {
            _width = width;
            _color = c;
        }

        /// <summary>
        /// Get/set linestyle color
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Get/set width
        /// </summary>
        public ushort Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Write this linestyle to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public void Write(BitStreamWriter writer)
        {
            // Width is written before colour, and colour is RGBA under DefineShape3 and later
            // tags, otherwise RGB.
            writer.Write(_width);
            SwfSource.SwfUtility.Write(writer, _color, writer.Context["tag"] is DefineShape3);
        }

        /// <summary>
        /// Populate the LineStyle from a SWF
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public void Read(BitStreamReader reader)
        {
            // width
            _width = reader.ReadWord();
            // color
            _color = SwfUtility.ReadColor(reader, reader.Context["tag"] is DefineShape3);
        }
    }
}
