using System;
using System.Drawing;

namespace Zaldaren.SwfSource
{
    /// <summary>
    /// Handles a Swf matrix.
    /// </summary>
    public sealed class Matrix : IBitStreamWriteable, IBitStreamReadable
    {

        private PointF _scale =
            new PointF(1, 1);
        private PointF _rotation;
        private Point _translation;

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>The rotation.</value>
        public PointF Rotation
        {
            get { return this._rotation; }
            set { this._rotation = value; }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        public PointF Scale
        {
            get { return this._scale; }
            set { this._scale = value; }
        }

        /// <summary>
        /// Gets or sets the translation.
        /// </summary>
        /// <value>The translation.</value>
        public Point Translation
        {
            get { return this._translation; }
            set { this._translation = value; }
        }

        /// <summary>
        /// Writes the specified Matrix to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(BitStreamWriter writer)
        {
            // A NaN scale component is replaced with 1, so that a matrix can still be encoded.
            if (float.IsNaN(_scale.Y))
                _scale = new PointF(_scale.X, 1);
            if (float.IsNaN(_scale.X))
                _scale = new PointF(1, _scale.Y);
            // The scale fields are omitted only when the scale is exactly (1,1), since an absent
            // scale reads back as 1.
            if (_scale.X != 1 || _scale.Y != 1)
            {
                writer.Write(true);
                // The scale is stored as 16.16 fixed point, using the 5-bit width header that Read
                // expects.
                writer.WritePackedBits(new int[] { BitOps.ToFixedBits32(_scale.X), BitOps.ToFixedBits32(_scale.Y) }, 5);
            }
            else
            {
                writer.Write(false);
            }

            if (!_rotation.IsEmpty)
            {
                writer.Write(true);
                writer.WritePackedBits(new int[] { BitOps.ToFixedBits32(_rotation.X), BitOps.ToFixedBits32(_rotation.Y) }, 5);
            }
            else
            {
                writer.Write(false);
            }

            // Translation is always present and is written as raw integers, not fixed point.
            writer.WritePackedBits(new int[] { _translation.X, _translation.Y }, 5);
        }

        /// <summary>
        /// Reads a Swf matrix from the inputted BitStreamReader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(BitStreamReader reader)
        {
            // When the scale or rotation flag is clear, the property keeps its existing value: a
            // scale of (1,1) for a new matrix, and a rotation of (0,0).
            if (reader.ReadBit())
            {
                // These are signed fields, sign-extended from the width given in their 5-bit
                // header.
                int[] vals = reader.ReadPackedSDWords(5, 0, 2);
                this.Scale = new PointF(BitOps.FromFixedBits(vals[0]), BitOps.FromFixedBits(vals[1]));
            }
            if (reader.ReadBit())
            {
                int[] vals = reader.ReadPackedSDWords(5, 0, 2);
                this.Rotation = new PointF(BitOps.FromFixedBits(vals[0]), BitOps.FromFixedBits(vals[1]));
            }
            int[] vals2 = reader.ReadPackedSDWords(5, 0, 2);
            this._translation = new Point(vals2[0], vals2[1]);
        }


        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Scale [{0},{1}] Rot [{2},{3}] Trans [{4},{5}]",
                this._scale.X, this._scale.Y, this._rotation.X, this._rotation.Y, this._translation.X, this._translation.Y);
        }
    }
}
