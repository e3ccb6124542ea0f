using System;
using System.Linq;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Class representing a 'straightrecord' in a SWF
    /// </summary>
    public sealed class ShapeRecordStraight : ShapeRecord
    {
        System.Drawing.Size _offset;

        /// <summary>
        /// Create a new instance of the ShapeRecordStraight class
        /// </summary>
        public ShapeRecordStraight()
        {
        }

        /// <summary>
        /// Create a new instance of the ShapeRecordStraight class
        /// </summary>
        public ShapeRecordStraight(int width, int height)
        {
            _offset = new System.Drawing.Size(width, height);
        }

        /// <summary>
        /// Create a new instance of the ShapeRecordStraight class
        /// </summary>
        public ShapeRecordStraight(System.Drawing.Size offset)
        {
            _offset = offset;
        }

        /// <summary>
        /// Get/sets the offset of this record
        /// </summary>
        public System.Drawing.Size Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Write this record to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public override void Write(BitStreamWriter writer)
        {
            // edge
            writer.Write(true);
            // type
            writer.Write(true);


            // At least 3 bits are used, so the stored value, bits minus 2, is at least 1 and fits
            // in 4 bits.
            uint bits = (ushort)Math.Max(3, Math.Max(BitOps.GetUsedBits(_offset.Width), BitOps.GetUsedBits(_offset.Height)));
            writer.WriteBits(bits - 2, 4);

            // Axis-aligned lines save space: a general flag of 0, then 1 for vertical or 0 for
            // horizontal, then one value.
            if (_offset.Width == 0)
            {
                writer.Write(false);
                writer.Write(true);
                writer.WriteBits(BitOps.PackBits(_offset.Height), bits);
            }
            else if (_offset.Height == 0)
            {
                writer.Write(false);
                writer.Write(false);
                writer.WriteBits(BitOps.PackBits(_offset.Width), bits);
            }
            else
            {
                writer.Write(true);
                writer.WriteBits(BitOps.PackBits(_offset.Width), bits);
                writer.WriteBits(BitOps.PackBits(_offset.Height), bits);
            }
        }

        /// <summary>
        /// Populate the record from a SWF
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public override void Read(BitStreamReader reader)
        {
            // The stored size is 2 less than the real bit count, as written.
            uint bits = (uint)reader.ReadBits(4) + 2;
            // general or vert/hor
            if (!reader.ReadBit())
            {
                // hor/vert
                if (reader.ReadBit())
                {
                    _offset = new System.Drawing.Size(0, (int)BitOps.UnpackBits(reader.ReadBits(bits), bits));
                }
                else
                {
                    _offset = new System.Drawing.Size((int)BitOps.UnpackBits(reader.ReadBits(bits), bits), 0);
                }
            }
            else
            {
                // general
                _offset = new System.Drawing.Size(
                    (int)BitOps.UnpackBits(reader.ReadBits(bits), bits),
                    (int)BitOps.UnpackBits(reader.ReadBits(bits), bits)
                    );
            }
        }
    }
}
