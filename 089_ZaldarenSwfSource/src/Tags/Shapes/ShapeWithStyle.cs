using System;

namespace Zaldaren.SwfSource.Tags.Shapes
{
	/// <summary>
	/// Summary description for ShapeWithStyle.
	/// </summary>
	public sealed class ShapeWithStyle : Shape
	{
		public ShapeWithStyle()
		{
		}

		private FillStyleCollection _fillStyles = new FillStyleCollection();
		private LineStyleCollection _lineStyles = new LineStyleCollection();

		public FillStyleCollection FillStyles
		{
			get{return _fillStyles;}
		}

		public LineStyleCollection LineStyles
		{
			get{return _lineStyles;}
		}

		/// <summary>
		/// The fill and line bit widths are derived from the style counts, so adding or removing
		/// styles after this point but before the edges are written would leave the edge records
		/// using stale widths.
		/// </summary>
		public override void Write(BitStreamWriter writer)
		{
			// automatically calculate the bits the fill and line styles take up
			ushort fillBits = (ushort)BitOps.GetUsedBits((ushort)_fillStyles.Count);
			// For example, three line styles give a width of 2 bits, enough to hold index 3 with 0
			// meaning no style.
			ushort lineBits = (ushort)BitOps.GetUsedBits((ushort)_lineStyles.Count);

			// store the fill and line styles in context for writing edges
			writer.Context["fillStyles"] = _fillStyles;
			// Edge records look the styles up through the writer context, so the context must be
			// set before base.Write runs.
			writer.Context["lineStyles"] = _lineStyles;
					
			// store in context for edge records
			writer.Context["fillBits"] = fillBits;
			writer.Context["lineBits"] = lineBits;

			// write the fill styles
			writer.Write((IBitStreamWriteable)_fillStyles);

			// write the line styles
			writer.Write((IBitStreamWriteable)_lineStyles);

			// call the base function
			base.Write(writer);
		}

		/// <summary>
		/// Styles must be read before the base shape, because the edge records that follow refer to
		/// them through the reader context.
		/// </summary>
		public override void Read(BitStreamReader reader)
		{
			// read the fill styles
			reader.Read(_fillStyles);

			// read the line styles
			reader.Read(_lineStyles);

			// store the fill and line styles in context for writing edges
			reader.Context["fillStyles"] = _fillStyles;
			reader.Context["lineStyles"] = _lineStyles;

			// call base function
			base.Read(reader);
		}

	}
}
