/*
 * Converts rectangles and colors between System.Drawing values and the bit-level reader and
 * writer, and defines TransformColor, a plain integer ARGB quadruple.
 */
using System;
using System.Drawing;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Drawing.Drawing2D;
using System.IO.Compression;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource
{
    public sealed class BitStreamUtility
    {
        /// <summary>
        /// Writes Left, Right, Top, Bottom in that order, the same order ReadRect expects.
        /// </summary>
        public static void Write(BitStreamWriter writer, System.Drawing.Rectangle rect)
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

        /// <summary>
        /// Reads a 5-bit width header and four signed values as Left, Right, Top, Bottom. Example:
        /// 0, 100, 0, 50 becomes a Rectangle at (0, 0) sized 100 by 50.
        /// </summary>
        public static System.Drawing.Rectangle ReadRect(BitStreamReader reader)
        {
            int[] components = reader.ReadPackedSDWords(5, 0, 4);
            return new System.Drawing.Rectangle(components[0], components[2], components[1] - components[0], components[3] - components[2]);
        }

        /// <summary>
        /// Colors without alpha come back fully opaque, with alpha 255.
        /// </summary>
        public static Color ReadColor(BitStreamReader reader, bool withAlpha)
        {

            Byte r = 0;
            Byte g = 0;
            Byte b = 0;
            Byte a = 255;

            r = reader.ReadByte();
            g = reader.ReadByte();
            b = reader.ReadByte();
            if (withAlpha)
            {
                a = reader.ReadByte();
            }
            return Color.FromArgb(a, r, g, b);
        }
    }



    public struct TransformColor
    {
        public int A;
        public int R;
        public int G;
        public int B;

        /// <summary>
        /// Only the all-zero value is empty; the three-argument FromArgb sets alpha to 255, so its
        /// results never are.
        /// </summary>
        public bool IsEmpty { get { return A == 0 && R == 0 && G == 0 && B == 0; } }

        public static TransformColor FromArgb(int r, int g, int b)
        {
            return FromArgb(255, r, g, b);
        }
        public static TransformColor FromArgb(int a, int r, int g, int b)
        {
            return new TransformColor { A = a, R = r, G = g, B = b };
        }
        public static TransformColor Empty = TransformColor.FromArgb(0, 0, 0, 0);
    }
}
