using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Base class for shaperecords
    /// </summary>
    public abstract class ShapeRecord : IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Write the record to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public abstract void Write(BitStreamWriter writer);

        /// <summary>
        /// Populate the record from a SWF
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public abstract void Read(BitStreamReader reader);
    }
}
