namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// DefineShape: Define a character
    /// </summary>
    public class DefineShape : TagBase, ICharacter
    {
        ushort _shapeID;
        ShapeWithStyle _shape = new ShapeWithStyle();

        /// <summary>
        /// Create a new DefineShape instance
        /// </summary>
        public DefineShape()
            : base(TagCodes.DefineShape)
        {
            AutoCalcLength = true;
        }

        /// <summary>
        /// For inhirts only
        /// </summary>
        /// <param name="tagID"></param>
        protected DefineShape(ushort tagID)
            : base(tagID)
        {
            AutoCalcLength = true;
        }

        /// <summary>
        /// The unique ID
        /// </summary>
        public ushort CharacterID
        {
            get { return _shapeID; }
            set { _shapeID = value; }
        }

        /// <summary>
        /// The shape
        /// </summary>
        public ShapeWithStyle Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        protected override void WriteContent(Zaldaren.SwfSource.BitStreamWriter stream)
        {
            stream.Write(_shapeID);

            // The bounds are recomputed from the records on every write, so they always match the
            // current outline.
            SwfSource.SwfUtility.Write(stream, _shape.GetBounds());
            stream.Align();

            stream.Write(_shape);
        }

        protected override void ReadContent(Zaldaren.SwfSource.BitStreamReader reader)
        {
            _shapeID = reader.ReadCharacterID();

            // The stored bounds are read only to move past them; GetBounds recomputes them when
            // the tag is written.
            SwfSource.SwfUtility.ReadRect(reader);
            reader.Align();

            _shape = new ShapeWithStyle();
            reader.Read(_shape);
        }
    }

    /// <summary>
    /// DefineShape2: Define a character
    /// </summary>
    public sealed class DefineShape2 : DefineShape
    {
        /// <summary>
        /// Create a new DefineShape instance
        /// </summary>
        public DefineShape2()
            : base(TagCodes.DefineShape2)
        {
        }
    }

    /// <summary>
    /// DefineShape3: Define a character
    /// </summary>
    public class DefineShape3 : DefineShape
    {
        /// <summary>
        /// Create a new DefineShape instance
        /// </summary>
        public DefineShape3()
            : base(TagCodes.DefineShape3)
        {
        }

        /// <summary>
        /// For derived shape tags
        /// </summary>
        /// <param name="code"></param>
        protected DefineShape3(ushort code)
            : base(code)
        {
        }
    }

    /// <summary>
    /// DefineShape4: Define a character
    /// </summary>
    public sealed class DefineShape4 : DefineShape3
    {
        /// <summary>
        /// Create a new DefineShape instance
        /// </summary>
        public DefineShape4()
            : base(TagCodes.DefineShape4)
        {
        }

        /// <summary>
        /// DefineShape4 writes a second rectangle and a flags byte after the first rectangle, so it
        /// cannot reuse the base layout.
        /// </summary>
        protected override void WriteContent(Zaldaren.SwfSource.BitStreamWriter stream)
        {
            stream.Write(CharacterID);
            SwfSource.SwfUtility.Write(stream, this.Shape.GetBounds());
            stream.Align();
            // Both rectangles are given the same recomputed bounds; nothing separate is kept for
            // the second one.
            SwfSource.SwfUtility.Write(stream, this.Shape.GetBounds());
            stream.Align();

            // Five reserved zero bits, followed by three flags, fill out one byte after the
            // aligned rectangle.
            stream.WriteBits(0, 5);
            stream.Write(UsesFillWindingRule);
            stream.Write(UsesNonScalingStrokes);
            stream.Write(UsesScalingStrokes);

            stream.Write(this.Shape);
        }

        /// <summary>
        /// Does this shape use the winding rule for fills?
        /// </summary>
        public bool UsesFillWindingRule { get; set; }

        /// <summary>
        /// Does this shape use non scaling strokes
        /// </summary>
        public bool UsesNonScalingStrokes { get; set; }

        /// <summary>
        /// The shape uses scalilng strokes
        /// </summary>
        public bool UsesScalingStrokes { get; set; }

        protected override void ReadContent(Zaldaren.SwfSource.BitStreamReader reader)
        {
            this.CharacterID = reader.ReadCharacterID();
            SwfSource.SwfUtility.ReadRect(reader);
            reader.Align();
            SwfSource.SwfUtility.ReadRect(reader);
            reader.Align();

            // unused bits
            reader.ReadBits(5);
            // read flags
            UsesFillWindingRule = reader.ReadBit();
            UsesNonScalingStrokes = reader.ReadBit();
            UsesScalingStrokes = reader.ReadBit();

            // The shape records follow the flags byte.
            this.Shape = new ShapeWithStyle();
            reader.Read(this.Shape);

        }
    }
}
