using System.Linq;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Class representing a 'curvedrecord' in a SWF
    /// </summary>  
    public sealed class ShapeRecordCurved : ShapeRecord
    {
        System.Drawing.Size _offsetControl;
        System.Drawing.Size _offsetAnchor;

        /// <summary>
        /// Create a new instance of the ShapeRecordCurved class
        /// </summary>
        public ShapeRecordCurved()
        {
        }

        /// <summary>
        /// Create a new instance of the ShapeRecordCurved class
        /// </summary>
        public ShapeRecordCurved(System.Drawing.Size offsetControl, System.Drawing.Size offsetAnchor)
        {
            _offsetControl = offsetControl;
            _offsetAnchor = offsetAnchor;
        }

        /// <summary>
        /// Gets/sets the control offsets
        /// </summary>
        public System.Drawing.Size OffsetControl
        {
            get { return _offsetControl; }
            set { _offsetControl = value; }
        }

        /// <summary>
        /// Gets/sets the anchor offsets
        /// </summary>
        public System.Drawing.Size OffsetAnchor
        {
            get { return _offsetAnchor; }
            set { _offsetAnchor = value; }
        }

        /// <summary>
        /// Write this record to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public override void Write(BitStreamWriter writer)
        {
            // edge record
            writer.Write(true);
            // curved record
            writer.Write(false);

            // All four deltas share one bit width. The -2 pairs with the reader's +2 on the 4-bit
            // size field.
            int[] data = new int[] { 
                _offsetControl.Width, 
                _offsetControl.Height,
                _offsetAnchor.Width,
                _offsetAnchor.Height
            };

            writer.WritePackedBits(data, 4, -2);
        }

        /// <summary>
        /// Populate the record from a SWF
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public override void Read(BitStreamReader reader)
        {
            // The two type bits have already been consumed by ShapeRecordCollection.Read.
            int[] ret = reader.ReadPackedSDWords(4, 2, 4);
            _offsetControl = new System.Drawing.Size(ret[0], ret[1]);
            _offsetAnchor = new System.Drawing.Size(ret[2], ret[3]);
        }
    }
}
