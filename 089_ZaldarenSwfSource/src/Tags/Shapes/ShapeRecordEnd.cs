using System;
using System.Linq;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Class representing a 'endrecord' in a SWF
    /// </summary>
    public sealed class ShapeRecordEnd : ShapeRecord
    {

        /// <summary>
        /// Write the record to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public override void Write(BitStreamWriter writer)
        {
            // Six zero bits: a non-edge record with all five flags clear.
            writer.WriteBits(0, 6); // EOS
        }

        /// <summary>
        /// Populate the record from a SWF
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public override void Read(BitStreamReader reader)
        {
            // eof
            if (reader.ReadBits(6) != 0)
            {
                throw new Exception("Invalid fill data encountered");
            }
        }
    }
}
