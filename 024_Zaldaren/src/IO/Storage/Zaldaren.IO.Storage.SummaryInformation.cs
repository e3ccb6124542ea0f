using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Zaldaren.IO.Storage
{
    /// <summary>
    /// The title and thumbnail of a compound file's "\u0005SummaryInformation" property set
    /// (the OLE property set stream format). Either value is null when the file does not hold it.
    /// </summary>
    public sealed class SummaryInformation
    {
        public const string StreamName = "\u0005SummaryInformation";

        private const int PidCodePage = 1;
        private const int PidTitle = 2;
        private const int PidThumbnail = 0x11;
        private const int CfDib = 8;

        public string Title { get; private set; }

        public Image Thumbnail { get; private set; }

        internal static SummaryInformation Read(OpenMcdf.Storage root)
        {
            var summary = new SummaryInformation();
            if (!root.TryOpenStream(StreamName, out var stream))
            {
                return summary;
            }

            byte[] data;
            using (stream)
            {
                data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
            }

            // The stream's header (28 bytes) is followed by the first set's FMTID and offset.
            int set = BitConverter.ToInt32(data, 44);
            int count = BitConverter.ToInt32(data, set + 4);
            int codePage = 0;
            int titleOffset = 0, thumbnailOffset = 0;
            for (int i = 0; i < count; i++)
            {
                int id = BitConverter.ToInt32(data, set + 8 + i * 8);
                int offset = set + BitConverter.ToInt32(data, set + 12 + i * 8);
                if (id == PidCodePage)
                {
                    codePage = BitConverter.ToUInt16(data, offset + 4);
                }
                else if (id == PidTitle)
                {
                    titleOffset = offset;
                }
                else if (id == PidThumbnail)
                {
                    thumbnailOffset = offset;
                }
            }

            if (titleOffset != 0)
            {
                summary.Title = ReadString(data, titleOffset, codePage);
            }

            if (thumbnailOffset != 0)
            {
                summary.Thumbnail = ReadClipboardImage(data, thumbnailOffset);
            }

            return summary;
        }

        private static string ReadString(byte[] data, int offset, int codePage)
        {
            int type = BitConverter.ToUInt16(data, offset);
            int size = BitConverter.ToInt32(data, offset + 4);
            string text = type == 0x1F || codePage == 1200
                ? Encoding.Unicode.GetString(data, offset + 8, type == 0x1F ? size * 2 : size)
                : (codePage == 0 ? Encoding.Default : Encoding.GetEncoding(codePage)).GetString(data, offset + 8, size);
            return text.TrimEnd('\0');
        }

        /// <summary>
        /// A VT_CF value: its size, a clipboard format tag (-1: a Windows format id follows) and the
        /// data. A device-independent bitmap gets a bitmap file header; other data is read as it is.
        /// </summary>
        private static Image ReadClipboardImage(byte[] data, int offset)
        {
            int size = BitConverter.ToInt32(data, offset + 4);
            int tag = BitConverter.ToInt32(data, offset + 8);
            int start = offset + 12, length = size - 4;
            int format = 0;
            if (tag == -1)
            {
                format = BitConverter.ToInt32(data, start);
                start += 4;
                length -= 4;
            }

            var image = new MemoryStream();
            if (format == CfDib)
            {
                int headerSize = BitConverter.ToInt32(data, start);
                int bitCount = BitConverter.ToUInt16(data, start + 14);
                int colors = BitConverter.ToInt32(data, start + 32);
                if (colors == 0 && bitCount <= 8)
                {
                    colors = 1 << bitCount;
                }

                var writer = new BinaryWriter(image);
                writer.Write((ushort)0x4D42);
                writer.Write(14 + length);
                writer.Write(0);
                writer.Write(14 + headerSize + colors * 4);
            }

            image.Write(data, start, length);
            image.Position = 0;
            return Image.FromStream(image);
        }
    }
}
