namespace Zaldaren.SwfSource
{
    /// <summary>
    /// A color transformation description
    /// </summary>
    public class ColorTransform : IBitStreamWriteable, IBitStreamReadable
    {
        private TransformColor _add;
        private TransformColor _multiply;


        /// <summary>
        /// Writes the transform the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void Write(BitStreamWriter writer)
        {
            // The add flag is written first and the multiply flag second, the same order Read
            // expects.
            writer.WriteBits((byte)(_add.IsEmpty ? 0 : 1), 1);
            writer.WriteBits((byte)(_multiply.IsEmpty ? 0 : 1), 1);
            // Only the value sets whose flag is on are written, multiply before add, matching
            // what Read consumes.
            int[] values = _add.IsEmpty
                ? (_multiply.IsEmpty ? new int[0] : new int[] { _multiply.R, _multiply.G, _multiply.B })
                : (_multiply.IsEmpty ? new int[] { _add.R, _add.G, _add.B }
                    : new int[] { _multiply.R, _multiply.G, _multiply.B, _add.R, _add.G, _add.B });
            writer.WritePackedBits(values, 4);
        }

        /// <summary>
        /// Reads the transform from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public virtual void Read(BitStreamReader reader)
        {
            // A transform always starts and ends on a byte boundary.
            reader.Align();
            bool hasAdd = reader.ReadBit();
            bool hasMultiply = reader.ReadBit();
            uint bits = (uint)reader.ReadBits(4);

            int r, g, b, a = 0;

            // Multiply values come before add values in the stream, even though the add flag is
            // read first.
            if (hasMultiply)
            {
                // The component fields are read as signed values, matching how the writer packs
                // them.
                r = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                g = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                b = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);

                // This FromArgb overload takes only r, g and b, and the alpha read into a is never
                // used.
                Multiply = TransformColor.FromArgb(r, g, b);
            }
            if (hasAdd)
            {
                r = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                g = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                b = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);

                Add = TransformColor.FromArgb(r, g, b);
            }
            reader.Align();
        }

        /// <summary>
        /// Gets or sets the add color.
        /// </summary>
        /// <value>The add.</value>
        public TransformColor Add
        {
            get { return _add; }
            set { _add = value; }
        }

        /// <summary>
        /// Gets or sets the multiplied color.
        /// </summary>
        /// <value>The multiply.</value>
        public TransformColor Multiply
        {
            get { return _multiply; }
            set { _multiply = value; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "Add: " + this.Add.ToString() + " Mult: " + this.Multiply.ToString();
        }
    }
}
