using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed partial class LosslessBitmapData
	{
		/// <summary>
		/// Takes the pixels of a bitmap as 32-bit data, one alpha, red, green, blue quad a pixel,
		/// the layout ToBitmap reads back.
		/// </summary>
		public static LosslessBitmapData FromBitmap(Bitmap bitmap)
		{
			var result = new LosslessBitmapData
			{
				bitmapFormat = BitmapFormat.Format24Bit,
				size = bitmap.Size,
				data = new byte[bitmap.Width * bitmap.Height * 4]
			};
			var rect = new Rectangle(Point.Empty, bitmap.Size);
			var locked = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				var row = new byte[bitmap.Width * 4];
				for (int y = 0; y < bitmap.Height; y++)
				{
					Marshal.Copy(locked.Scan0 + y * locked.Stride, row, 0, row.Length);
					for (int x = 0; x < bitmap.Width; x++)
					{
						// Memory order is blue, green, red, alpha.
						int i = x * 4;
						int o = (y * bitmap.Width + x) * 4;
						result.data[o] = row[i + 3];
						result.data[o + 1] = row[i + 2];
						result.data[o + 2] = row[i + 1];
						result.data[o + 3] = row[i];
					}
				}
			}
			finally
			{
				bitmap.UnlockBits(locked);
			}
			return result;
		}
	}
}
