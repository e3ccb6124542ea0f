using System.Drawing;

namespace Zaldaren.SwfSource
{
	/// <summary>
	/// Reads and writes the SWF rectangle and colour records.
	/// </summary>
	public static class SwfUtility
	{
		/// <summary>
		/// The rectangle is stored as packed signed values: a 5-bit width, then left, right, top,
		/// bottom.
		/// </summary>
		public static void Write(BitStreamWriter writer, Rectangle rect)
		{
			int[] components = new int[] { rect.Left, rect.Right, rect.Top, rect.Bottom };
			writer.WritePackedBits(components, 5);
		}

		public static void Write(BitStreamWriter writer, Color c, bool withAlpha)
		{
			writer.WriteBits(c.R, 8);
			writer.WriteBits(c.G, 8);
			writer.WriteBits(c.B, 8);
			if (withAlpha)
			{
				writer.WriteBits(c.A, 8);
			}
		}

		public static Rectangle ReadRect(BitStreamReader reader)
		{
			int[] components = reader.ReadPackedSDWords(5, 0, 4);
			return new Rectangle(components[0], components[2], components[1] - components[0], components[3] - components[2]);
		}

		public static Color ReadColor(BitStreamReader reader, bool withAlpha)
		{
			byte r = reader.ReadByte();
			byte g = reader.ReadByte();
			byte b = reader.ReadByte();
			// Colours without alpha read as fully opaque.
			byte a = 255;
			if (withAlpha)
			{
				a = reader.ReadByte();
			}
			return Color.FromArgb(a, r, g, b);
		}
	}
}
