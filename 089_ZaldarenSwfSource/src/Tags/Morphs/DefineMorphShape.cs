using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for DefineMorphShape.
	/// </summary>
	public sealed class DefineMorphShape : TagBase, ICharacter
	{
		public DefineMorphShape() : base(TagCodes.DefineMorphShape)
		{
			AutoCalcLength = true;
		}



		public ushort CharacterID{get; set;}

		readonly MorphFillStyleCollection fillStyles = new MorphFillStyleCollection();

		readonly MorphLineStyleCollection lineStyles = new MorphLineStyleCollection();

		Shapes.Shape startShape, endShape;

	
		#region TagBase Members

		/// <summary>
		/// The layout is ID, two bounds rectangles, a 32-bit offset to the end edges, then styles
		/// and start edges, then end edges.
		/// </summary>
		protected override void WriteContent(BitStreamWriter stream)
		{
			// write the tag ID
			stream.Write(CharacterID);

			// union the bounds of two shapes

			System.Drawing.Rectangle startRect = startShape.GetBounds();
			System.Drawing.Rectangle endRect = endShape.GetBounds();
			System.Drawing.Rectangle origRect = 
				System.Drawing.Rectangle.Union(endRect, startRect);

			// we'll set the end bounds to the original bounds
			endRect = origRect;

			//x,y   width,height
			SwfUtility.Write(stream, origRect);
			//  align to byte boundary before reading/writing next rect
			stream.Align();

			//x,y   width,height
			SwfUtility.Write(stream, endRect);
			//  align to byte boundary before reading/writing next rect
			stream.Align();

			// offset to end edges is determined using _unaligned_ stream
			// here we standup a new memory stream to do that.

			using(Zaldaren.IO.NativeMemoryStream memstream = new Zaldaren.IO.NativeMemoryStream())
			{
				BitStreamWriter writer = new BitStreamWriter(memstream);

				// set up the context
				writer.Context["tag"] = this;
				writer.Context["fillStyles"] = fillStyles;
				writer.Context["lineStyles"] = lineStyles;
				
				// write the first fill styles and line styles
				writer.Write((IBitStreamWriteable)fillStyles);
				writer.Write((IBitStreamWriteable)lineStyles);

				// write out the edges for the start shape
				writer.Write((IBitStreamWriteable)startShape);

				// make sure to align
				writer.Align();

				// determine where the offset begins

				stream.Write((uint)memstream.Length);

				//  align to byte boundary before reading/writing next rect
				stream.Align();

				// copy the startStyles and startEdges to the real stream

				memstream.FullCopyTo(stream.Stream);


				// reset the context
				stream.Context["fillStyles"] = fillStyles;
				stream.Context["lineStyles"] = lineStyles;

				// write the end edges

				stream.Write((IBitStreamWriteable)endShape);
			}
		}

		/// <summary>
		/// Both bounds rectangles and the end-edge offset are read and discarded; bounds are
		/// recomputed from the shapes on write.
		/// </summary>
		protected override void ReadContent(BitStreamReader stream)
		{
			CharacterID = stream.ReadCharacterID();

			startShape = new Shapes.Shape();
			endShape = new Shapes.Shape();

			//x,y   width,height
			SwfUtility.ReadRect(stream);
			//  align to byte boundary before reading/writing next rect
			stream.Align();

			//x,y   width,height
			SwfUtility.ReadRect(stream);
			//  align to byte boundary before reading/writing next rect
			stream.Align();
			
			// read in the offset to the end edges
			stream.ReadDWord();

			stream.Read(fillStyles);
			// Each style list goes into the context right after it is read, before the edges that
			// refer to it.
			stream.Context["fillStyles"] = fillStyles;
			stream.Read(lineStyles);
			stream.Context["lineStyles"] = lineStyles;
			stream.Read(startShape);
			// The start edges end on a byte boundary, and the end edges begin after it.
			stream.Align();
			stream.Read(endShape);
		}

		#endregion
	}
}
