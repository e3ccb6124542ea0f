using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Zaldaren.SwfSource.Tags.Bitmaps;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// BitmapFillStyle
    /// </summary>
    public sealed class BitmapFillStyle : FillStyle
    {
        DefineBits _bitmap;
        BitmapFillType _type;
        /// <summary>
        /// Only the bitmap-taking constructors set the 20x scale; the parameterless constructor
        /// keeps a default Matrix until Read replaces it.
        /// </summary>
        Matrix _matrix = new Matrix();

        /// <summary>
        /// Create a new FillStyle instance for bitmaps
        /// </summary>
        public BitmapFillStyle()
        {
            _type = BitmapFillType.NonSmoothedClipped;
        }

        /// <summary>
        /// Create a new FillStyle instance for Bitmaps
        /// </summary>
        /// <param name="bitmap"></param>
        public BitmapFillStyle(DefineBits bitmap)
        {
            _type = BitmapFillType.NonSmoothedClipped;
            _bitmap = bitmap;
            _matrix = new Matrix();
            // A scale of 20 per axis maps one bitmap pixel to 20 units, since SWF coordinates are
            // in twips (1/20 pixel).
            _matrix.Scale = new PointF(20, 20);
        }

        /// <summary>
        /// Create a new FillStyle instance for Bitmaps
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="type"></param>
        public BitmapFillStyle(DefineBits bitmap, BitmapFillType type)
        {
            _type = type;
            _bitmap = bitmap;
            _matrix.Scale = new PointF(20, 20);
        }

        /// <summary>
        /// Create a new FillStyle instance for Bitmaps
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="type"></param>
        /// <param name="matrix"></param>
        public BitmapFillStyle(DefineBits bitmap, BitmapFillType type, Matrix matrix)
        {
            _type = type;
            _bitmap = bitmap;
            _matrix = matrix;
        }

        /// <summary>
        /// Write this object to the writer
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public override void Write(BitStreamWriter writer)
        {
            // The type byte is written first because FillStyleCollection.Read uses it to choose
            // which fill style class to create.
            writer.Write((byte)_type);
            writer.Write(_bitmap.CharacterID);
            writer.Write(_matrix);
            // Realigns to a byte boundary after the bit-packed matrix so that the next style
            // starts on a whole byte.
            writer.Align();
        }

        /// <summary>
        /// Read a fillstyle from a SWF file
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public override void Read(BitStreamReader reader)
        {
            // read bitmap
            ushort bitmapId = reader.ReadCharacterID();
            // dig out bitmap
            System.Collections.IDictionary characters =
                reader.Context["characters"] as System.Collections.IDictionary;
            // Bitmaps are looked up by ID in the "characters" context table, so the DefineBits tag
            // must have been read before any shape that fills with it.
            if (characters[bitmapId] == null)
                throw new CharacterIDInvalidException("Bitmap ID " + bitmapId + " is invalid or Bitmap has not yet been read.");

            // If the entry is present but is not a DefineBits, this leaves the bitmap null rather
            // than throwing.
            _bitmap = characters[bitmapId] as DefineBits;

            // The fill type byte is not read here; FillStyleCollection.Read consumes it and sets
            // Type before calling this method.
            _matrix = new Matrix();
            reader.Read(_matrix);
            reader.Align();
        }

        /// <summary>
        /// Gets or sets the matrix
        /// </summary>
        public Matrix Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        /// <summary>
        /// The bitmap to use
        /// </summary>
        public DefineBits Bitmap
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }

        /// <summary>
        /// Get or sets the bitmap fill type
        /// </summary>
        public BitmapFillType Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
