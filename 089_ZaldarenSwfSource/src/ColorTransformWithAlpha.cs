/*
 * Extends the colour transform record with an alpha component, so each set of factors that is
 * present carries four packed signed values instead of three. Write emits the add and multiply
 * flags, then one packed list with a shared bit width, multiply values before add values. Read
 * consumes the same layout and aligns to a byte boundary before and after.
 */
namespace Zaldaren.SwfSource
{
    /// <summary>
    /// A color transform with an alpha channel included.
    /// </summary>
    public sealed class ColorTransformWithAlpha : ColorTransform
    {

        /// <summary>
        /// Writes this transform to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(BitStreamWriter writer)
        {
            writer.WriteBits((byte)(Add.IsEmpty ? 0 : 1), 1);
            writer.WriteBits((byte)(Multiply.IsEmpty ? 0 : 1), 1);
            // All values share one bit width, which WritePackedBits chooses from the widest value,
            // so both sets must go through a single call.
            if (!Add.IsEmpty && !Multiply.IsEmpty)
            {
                writer.WritePackedBits(new int[] {
                    Multiply.R, Multiply.G, Multiply.B, Multiply.A,
                    Add.R, Add.G, Add.B, Add.A}, 4);
            }
            else if (Add.IsEmpty && !Multiply.IsEmpty)
            {
                writer.WritePackedBits(new int[] {
                    Multiply.R, Multiply.G, Multiply.B, Multiply.A}, 4);
            }
            else if (!Add.IsEmpty && Multiply.IsEmpty)
            {
                writer.WritePackedBits(new int[] {
                    Add.R, Add.G, Add.B, Add.A}, 4);
            }
        }

        /// <summary>
        /// Reads this transform from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(BitStreamReader reader)
        {
            reader.Align();
            bool hasAdd = reader.ReadBit();
            bool hasMultiply = reader.ReadBit();
            // This 4-bit width applies to every component read below. For example, a width of 5
            // lets each field hold -16 to 15 once UnpackBits sign-extends it.
            uint bits = (uint)reader.ReadBits(4);

            int r, g, b, a = 0;

            // Multiply is read before add, the reverse of the flag order, to match the order Write
            // packs them in.
            if (hasMultiply)
            {
                r = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                g = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                b = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                a = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);

                Multiply = TransformColor.FromArgb(a, r, g, b);
            }
            if (hasAdd)
            {
                r = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                g = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                b = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);
                a = (int)BitOps.UnpackBits(reader.ReadBits(bits), bits);

                Add = TransformColor.FromArgb(a, r, g, b);
            }
            reader.Align();
        }
    }
}
