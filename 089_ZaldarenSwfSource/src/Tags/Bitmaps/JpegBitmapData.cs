/*
 * Holds a JPEG byte stream and, for DefineBitsJpeg3, a one-byte-per-pixel alpha plane. FromBitmap
 * encodes a GDI+ bitmap to JPEG and pulls its alpha channel out separately. Write and Read choose
 * the layout from the tag stored in the stream context. DefineBitsJpeg3 puts a 32-bit JPEG length
 * before the JPEG bytes and alpha data after them. Other tags hold only the JPEG bytes.
 */
using System;
using Zaldaren.IO;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;

using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.IntelPrimitives;

namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed class JpegBitmapData : IBitStreamWriteable, IBitStreamReadable
	{
		private byte[] data;
		private byte[] alphaData;

		public unsafe static JpegBitmapData FromBitmap(Bitmap bitmap, int quality = 75)
		{
			var bitmapCopy = bitmap;
			try
			{
				// Conversion gives a known 32-bit layout for the later alpha copy, and the
				// converted copy is disposed in the outer finally.
				if (bitmapCopy.PixelFormat != PixelFormat.Format32bppPArgb)
				{
					bitmapCopy = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppPArgb);
					using (var g = Graphics.FromImage(bitmapCopy))
					{
						g.DrawImage(bitmap, new Rectangle(0, 0, bitmapCopy.Width, bitmapCopy.Height));
					}
				}

				var abd = new JpegBitmapData();

				using (var ms = new NativeMemoryStream())
				{
					using (var p = new EncoderParameters(1))
					{
						p.Param[0] = new EncoderParameter(new Encoder(Encoder.Quality.Guid), quality);
						var jpegCodec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(codec => codec.MimeType == "image/jpeg");
						try
						{
							bitmapCopy.Save(ms, jpegCodec, p);
						}
						catch
						{
							//Try fix the bitmap just in case.
							ms.SetLength(0);
							using (var fixBitmap = new Bitmap(bitmapCopy))
							{
								fixBitmap.Save(ms, jpegCodec, p);
							}
						}
						abd.data = ms.ToArray();
					}
				}

				//Copy over alpha data.
				abd.alphaData = new byte[bitmapCopy.Width * bitmapCopy.Height];
				var lb = bitmapCopy.LockBits(new Rectangle(new Point(0, 0), bitmapCopy.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					var srcPtr = (byte*)lb.Scan0;
					// In 32-bit ARGB memory each pixel is stored as B, G, R, A bytes, so offset 3
					// is the first alpha byte. The IPP call then copies every fourth byte into
					// packed rows of Width bytes.
					srcPtr += 3; //Offset to the alpha channel.
					fixed (byte* dstPtr = abd.alphaData)
					{
						IntelPerformancePrimitives.ippiCopy_8u_C4C1R(
							srcPtr, lb.Stride,
							dstPtr, bitmapCopy.Width,
							new IppiSize(bitmapCopy.Width, bitmapCopy.Height)
						);
					}
				}
				finally
				{
					bitmapCopy.UnlockBits(lb);
				}
				return abd;
			}
			finally
			{
				if (bitmapCopy != null && bitmapCopy != bitmap)
				{
					bitmapCopy.Dispose();
				}
			}
		}

		public void Write(BitStreamWriter writer)
		{
			writer.Flush();
			// Only DefineBitsJpeg3 puts the JPEG length first, because its alpha data follows the
			// JPEG bytes.
			if (writer.Context["tag"] is DefineBitsJpeg3)
			{
				writer.Write((uint)data.Length);
			}
			writer.Stream.Write(data, 0, data.Length);
			if (!(writer.Context["tag"] is DefineBitsJpeg3)) return;

			using (var ms = new NativeMemoryStream())
			{
				// Level -1 selects the default compression and false keeps the zlib header and
				// checksum. IsStreamOwner false leaves ms open, so it can be copied after the
				// deflater is disposed and flushed.
				using (var s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms, new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(-1, false)) { IsStreamOwner = false })
				{
					s.Write(alphaData, 0, alphaData.Length);
				}
				ms.FullCopyTo(writer.Stream);
			}
		}

		public void Read(BitStreamReader reader)
		{
			reader.Align();

			var tagLength = ((DefineBitsJpeg)reader.Context["tag"]).Length;
			if (tagLength < 2)
			{
				throw new Exception("Invalid tag length");
			}

			// Without a length field, the JPEG fills the rest of the tag after its 2-byte
			// character ID.
			uint jpegDataSize = reader.Context["tag"] is DefineBitsJpeg3 ? reader.ReadDWord() :
			tagLength - 2;
			if (jpegDataSize > tagLength - 2)
			{
				throw new Exception("Invalid JPEG data size");
			}
			data = new byte[jpegDataSize];
			StreamExtensions.ReadExactly(reader.Stream, data, 0, data.Length);

			DefineBitsJpeg3 tag = reader.Context["tag"] as DefineBitsJpeg3;
			if (tag != null)
			{
				//Read Alpha Channel
				alphaData = new byte[tag.Length - jpegDataSize - 6];
				StreamExtensions.ReadExactly(reader.Stream, alphaData, 0, alphaData.Length);
			}
		}
	}
}
