using System;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphBitmapFillStyle.
	/// </summary>
	public sealed class MorphBitmapFillStyle : MorphFillStyle
	{
		public MorphBitmapFillStyle()
		{}

		/// <summary>
		/// Without explicit matrices the fill is scaled by 20 on both axes, for example a 10-pixel
		/// bitmap spans 200 units.
		/// </summary>
		public MorphBitmapFillStyle(DefineBits start, DefineBits end)
		{
			_type = BitmapFillType.NonSmoothedClipped;
			_startBitmap = start;
			_endBitmap = end;
			_startMatrix = new Matrix();
			_startMatrix.Scale = new System.Drawing.PointF(20f, 20f);
			_endMatrix = new Matrix();
			_endMatrix.Scale = new System.Drawing.PointF(20f, 20f);
		}


		public MorphBitmapFillStyle(DefineBits start, DefineBits end, BitmapFillType type)
		{
			_type = type;
			_startBitmap = start;
			_endBitmap = end;
			_startMatrix = new Matrix();
			_startMatrix.Scale = new System.Drawing.PointF(20f, 20f);
			_endMatrix = new Matrix();
			_endMatrix.Scale = new System.Drawing.PointF(20f, 20f);
		}

		public MorphBitmapFillStyle(DefineBits start, DefineBits end, BitmapFillType type,
			Matrix startMatrix, Matrix endMatrix)
		{
			_type = type;
			_startBitmap = start;
			_startMatrix = startMatrix;
			_endBitmap = end;
			_endMatrix = endMatrix;
		}

		#region IBitStreamWriteable Members

		
		/// <summary>
		/// The type byte is written here, while Read relies on the collection having already
		/// consumed it.
		/// </summary>
		public override void Write(BitStreamWriter writer)
		{
			writer.Write((byte)((int)_type));

			// Only character IDs are stored, so both bitmaps must be defined and given IDs before
			// this fill is written.
			writer.Write((ushort)_startBitmap.CharacterID);
			writer.Write((ushort)_endBitmap.CharacterID);
			// write the start and end bitmap matrices
			writer.Write((IBitStreamWriteable)_startMatrix);
			writer.Write((IBitStreamWriteable)_endMatrix);
			// align to byte boundary
			writer.Align();
		}

		/// <summary>
		/// Both bitmaps must already be in the "characters" context dictionary, so their defining
		/// tags must come earlier in the stream.
		/// </summary>
		public override void Read(BitStreamReader reader)
		{
			// read the start and end bitmap identifiers
			ushort startBitmapID = (reader.ReadCharacterID());
			ushort endBitmapID = (reader.ReadCharacterID());
			
			// lookup the bitmaps by ID and verify they exist
			System.Collections.IDictionary chars = reader.Context["characters"] as System.Collections.IDictionary;
			// A missing ID throws rather than leaving a null bitmap behind.
			if(chars[startBitmapID] == null)
				throw new CharacterIDInvalidException("Bitmap ID is invalid or Bitmap has not yet been read.");

			if(chars[endBitmapID] == null)
				throw new CharacterIDInvalidException("Bitmap ID is invalid or Bitmap has not yet been read.");

			// An entry that exists but is not a DefineBits ends up as null here without an
			// exception.
			_startBitmap = (chars[startBitmapID] as DefineBits);
			_endBitmap = (chars[endBitmapID] as DefineBits);

			// read the bitmap matrices
			_startMatrix = new Matrix();	
			reader.Read(_startMatrix);
			_endMatrix = new Matrix();	
			reader.Read(_endMatrix);
			// align to byte boundary
			reader.Align();
		}

		#endregion
	
		private Matrix _startMatrix = new Matrix();

		/// <summary>
		/// Gets or sets the start matrix.
		/// </summary>
		/// <value>
		/// The start matrix.
		/// </value>
		public Matrix StartMatrix
		{
			get{return _startMatrix;}
			set{_startMatrix = value;}
		}

		private Matrix _endMatrix = new Matrix();

		/// <summary>
		/// Gets or sets the end matrix.
		/// </summary>
		/// <value>
		/// The end matrix.
		/// </value>
		public Matrix EndMatrix
		{
			get{return _endMatrix;}
			set{_endMatrix = value;}
		}

		private DefineBits _startBitmap;

		/// <summary>
		/// Gets or sets the start bitmap.
		/// </summary>
		/// <value>
		/// The start bitmap.
		/// </value>
		public DefineBits StartBitmap
		{
			get{return _startBitmap;}
			set{_startBitmap = value;}
		}

		private DefineBits _endBitmap;

		/// <summary>
		/// Gets or sets the end bitmap.
		/// </summary>
		/// <value>
		/// The end bitmap.
		/// </value>
		public DefineBits EndBitmap
		{
			get{return _endBitmap;}
			set{_endBitmap = value;}
		}

		private BitmapFillType _type;

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public BitmapFillType Type
		{
			get{return _type;}
			set{_type = value;}
		}
	}
}
