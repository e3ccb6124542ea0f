/*
 * Immutable record pairing a LayoutBlock with a pixel location offset and an integer content
 * offset, all fixed at construction.
 */
using System.Drawing;

namespace Zaldaren.Text.Platform
{
	public class PositionedBlock
	{
		readonly Size locationOffset;
		readonly int contentOffset;
		readonly LayoutBlock block;

		/// <summary>
		/// No argument is checked; a null block is stored as given and returned by Block.
		/// </summary>
		public PositionedBlock(Size locationOffset, int contentOffset, LayoutBlock block)
		{
			this.locationOffset = locationOffset;
			this.contentOffset = contentOffset;
			this.block = block;
		}

		///<summary>Gets the location offset.</summary>
		public Size LocationOffset
		{
			get
			{
				return locationOffset;
			}
		}

		///<summary>Gets the content offset.</summary>
		public int ContentOffset
		{
			get
			{
				return contentOffset;
			}
		}

		///<summary>Gets the block.</summary>
		public LayoutBlock Block
		{
			get
			{
				return block;
			}
		}
	}
}
