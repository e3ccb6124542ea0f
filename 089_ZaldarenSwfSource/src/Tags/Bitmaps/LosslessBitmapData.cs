using System;
using Zaldaren.IO;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.IntelPrimitives;

namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed partial class LosslessBitmapData : IBitStreamWriteable, IBitStreamReadable
	{
		private byte[] data;
		private Color[] palette;
		private Size size;
		private BitmapFormat bitmapFormat;

		public Bitmap ToBitmap()
		{
			var bmp = new Bitmap(size.Width, size.Height);
			switch (bitmapFormat)
			{
				case BitmapFormat.Format8Bit:
					int scanline = size.Width;
					// Each scanline must be a multiple of 4, so pad extra bytes to make it so.
					if (size.Width % 4 != 0)
					{
						scanline += 4 - (size.Width % 4);
					}

					for (int y = 0; y < size.Height; y++)
					{
						for (int x = 0; x < size.Width; x++)
						{
							bmp.SetPixel(x, y, palette[data[x + y * scanline]]);
						}
					}
					break;
				case BitmapFormat.Format16Bit:
					scanline = size.Width;
					if (size.Width % 2 != 0) scanline++;
					for (int y = 0; y < size.Height; y++)
					{
						for (int x = 0; x < size.Width; x++)
						{
							int bitmapPos = (x + y * scanline) * 2;
							int r = (data[bitmapPos] >> 2) & 0x1F;
							int g = ((data[bitmapPos] & 0x03) << 3) | data[bitmapPos + 1] >> 5;
							int b = data[bitmapPos + 1] & 0x1F;
							bmp.SetPixel(x, y, Color.FromArgb(0xFF, (r << 3) | (r >> 2), (g << 3) | (g >> 2), (b << 3) | (b >> 2)));
						}
					}
					break;
				case BitmapFormat.Format24Bit:
					for (int y = 0; y < size.Height; y++)
					{
						for (int x = 0; x < size.Width; x++)
						{
							int bitmapPos = (x + (y * size.Width)) * 4;
							bmp.SetPixel(x, y, Color.FromArgb(data[bitmapPos], data[bitmapPos + 1], data[bitmapPos + 2], data[bitmapPos + 3]));
						}
					}
					break;
			}

			return bmp;
		}

		public void Write(BitStreamWriter writer)
		{
			// Write the format and dimensions of the bitmap. 
			writer.Write((byte)bitmapFormat);
			writer.Write((ushort)size.Width);
			writer.Write((ushort)size.Height);

			writer.Flush();

			// Get ourselves a new storage stream for the image since it must be compressed in the SWF.
			using (var ms = new NativeMemoryStream())
			using (var stream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms, new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(size.Width > 16 && size.Height > 16 ? -1 : 0, false), 64 * 1024) { IsStreamOwner = false })
			{
				if (bitmapFormat == BitmapFormat.Format8Bit)
				{
					// Before encoding each pixel contained in the image we must first encode the palette table.
					// The palette length is a zero-based value so we substract 1.  
					if (palette.Length < 1) throw new Exception("Palette must contain at least one color");
					writer.Write((byte)(palette.Length - 1));
					writer.Flush();

					// Write each color value in the palette.
					foreach (var c in palette)
					{
						bool alpha = (writer.Context["tag"] is DefineBitsLossless2);
						stream.WriteByte(c.R);
						stream.WriteByte(c.G);
						stream.WriteByte(c.B);
						if (alpha) stream.WriteByte(c.A);
					}
				}

				// Write our compressed image data.
				stream.Write(this.data, 0, this.data.Length);
				stream.Close();

				// Write our compressed and encoded data to our output stream.
				foreach (var b in ms.ToArray())
				{
					writer.Write(b);
				}
			}
		}

		public void Read(BitStreamReader reader)
		{
			//Read global properties
			bitmapFormat = (BitmapFormat)reader.ReadByte();
			size = new Size(reader.ReadWord(), reader.ReadWord());

			int paletteSize = 0;
			//Color table
			if (bitmapFormat == BitmapFormat.Format8Bit)
			{
				paletteSize = reader.ReadByte() + 1;
			}

			//Move to the next available byte.
			reader.Align();

			using (var z = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(reader.Stream) { IsStreamOwner = false })
			{
				long bitmapSize;
				//Color table
				if (bitmapFormat == BitmapFormat.Format8Bit)
				{
					palette = new Color[paletteSize];
					for (var i = 0; i < paletteSize; i++)
					{
						bool alpha = (reader.Context["tag"] is DefineBitsLossless2);
						int pr = z.ReadByte(), pg = z.ReadByte(), pb = z.ReadByte();
						palette[i] = alpha ?
							Color.FromArgb(z.ReadByte(), pr, pg, pb) :
							Color.FromArgb(pr, pg, pb);
					}
				}

				//Read Image
				switch (bitmapFormat)
				{
					case BitmapFormat.Format8Bit:
						int scanline = size.Width;
						if (size.Width % 4 != 0)
						{
							scanline += 4 - (size.Width % 4);
						}
						bitmapSize = (long)scanline * size.Height;
						break;
					case BitmapFormat.Format16Bit:
						scanline = size.Width;
						if (size.Width % 2 == 1) scanline += 1;
						bitmapSize = (long)scanline * size.Height * 2;
						break;
					default: // 24/32-bits
						bitmapSize = (long)size.Width * size.Height * 4;
						break;
				}

				if (bitmapSize > int.MaxValue)
				{
					throw new Exception("Invalid bitmap size");
				}

				// Grow the buffer only as far as the compressed stream actually delivers data.
				using (var buffer = new MemoryStream())
				{
					var chunk = new byte[64 * 1024];
					while (buffer.Length < bitmapSize)
					{
						var count = z.Read(chunk, 0, (int)Math.Min(chunk.Length, bitmapSize - buffer.Length));
						if (count == 0)
						{
							throw new Exception("Invalid ZLib Stream");
						}
						buffer.Write(chunk, 0, count);
					}
					data = buffer.ToArray();
				}
			}
		}
	}
}
