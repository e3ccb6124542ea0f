/*
 * Holds a gradient fill as its kind, a Matrix and an ordered list of GradientRecord stops. It is
 * serialized as a type byte, the matrix, a realignment and then the record collection.
 * FillStyleCollection.Read consumes the type byte and sets GradientType before calling Read, so
 * Read starts at the matrix.
 */
namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// GradientFillStyle
    /// </summary>
    public sealed class GradientFillStyle : FillStyle
    {
        GradientType _gradientType;
        Matrix _matrix = new Matrix();
        GradientRecordCollection _gradientRecords = new GradientRecordCollection();

        public GradientFillStyle()
        {
        }

        public GradientFillStyle(GradientType type)
        {
            _gradientType = type;
        }

        public GradientFillStyle(GradientType type, GradientRecord[] record)
        {
            _gradientType = type;
            foreach (GradientRecord item in record)
            {
                _gradientRecords.Add(item);
            }
        }

        public GradientType GradientType
        {
            get { return _gradientType; }
            set { _gradientType = value; }
        }

        public Matrix Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        public GradientRecordCollection GradientRecords
        {
            get { return _gradientRecords; }
        }

        public override void Write(BitStreamWriter writer)
        {
            // Linear writes the type byte 0x10 and Radial writes 0x12.
            switch (_gradientType)
            {
                case GradientType.Linear:
                    writer.Write((byte)0x10);
                    break;
                case GradientType.Radial:
                    writer.Write((byte)0x12);
                    break;
            }

            writer.Write(_matrix);
            // Matches the Align in Read, so the gradient record count starts where the reader
            // expects it.
            writer.Align();
            writer.Write(_gradientRecords);
        }

        public override void Read(BitStreamReader reader)
        {
            // no need to read fill style type

            _matrix = new Matrix();
            reader.Read(_matrix);
            reader.Align();
            // GradientRecordCollection.Read clears the existing records first, so reading into a
            // reused instance replaces its old stops instead of appending to them.
            reader.Read(_gradientRecords);
        }
    }
}
