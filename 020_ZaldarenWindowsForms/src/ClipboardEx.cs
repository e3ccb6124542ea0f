using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The program's access to the system clipboard.
    /// </summary>
    public class ClipboardEx
    {
        public static bool ContainsData(string format) => Clipboard.ContainsData(format);

        public static bool ContainsText() => Clipboard.ContainsText();

        public static IDataObject GetDataObject() => Clipboard.GetDataObject();

        public static string GetText(TextDataFormat format) => Clipboard.GetText((System.Windows.Forms.TextDataFormat)format);

        public static void SetText(string text) => Clipboard.SetText(text);

        /// <summary>Puts the data on the clipboard; with copy it stays there after the program ends.</summary>
        public static void SetDataObject(object data, bool copy = false) => Clipboard.SetDataObject(data, copy);

        /// <summary>
        /// The clipboard format of a type's data for this version of the program (the type's name,
        /// the version and the suffix), so that data of another version is not read as this one's.
        /// </summary>
        public static DataFormats.Format GetVersionSpecificDataFormat(Type type, string suffix = null)
        {
            var version = typeof(ClipboardEx).Assembly.GetName().Version;
            var name = $"{type.FullName}.{version.Major}.{version.Minor}";
            return DataFormats.GetFormat(string.IsNullOrEmpty(suffix) ? name : name + "." + suffix);
        }

        /// <summary>
        /// The clipboard's picture when it is not there as a ready bitmap: a PNG stream, or a
        /// device-independent bitmap (given a file header so it can be read); null when there is none.
        /// </summary>
        public static Bitmap GetBitmapFromClipboardFallback()
        {
            var data = Clipboard.GetDataObject();
            if (data == null)
            {
                return null;
            }

            if (data.GetDataPresent("PNG") && data.GetData("PNG") is Stream png)
            {
                using (var image = Image.FromStream(png))
                {
                    return new Bitmap(image);
                }
            }

            if (data.GetDataPresent(DataFormats.Dib) && data.GetData(DataFormats.Dib) is MemoryStream dib)
            {
                byte[] info = dib.ToArray();
                if (info.Length < 40)
                {
                    return null;
                }

                int headerSize = BitConverter.ToInt32(info, 0);
                int bitCount = BitConverter.ToInt16(info, 14);
                int compression = BitConverter.ToInt32(info, 16);
                int colorsUsed = BitConverter.ToInt32(info, 32);
                int colors = colorsUsed != 0 ? colorsUsed : bitCount <= 8 ? 1 << bitCount : 0;
                // BI_BITFIELDS keeps three colour masks after a 40-byte header.
                int masks = compression == 3 && headerSize == 40 ? 12 : 0;
                int offset = 14 + headerSize + masks + colors * 4;

                using (var file = new MemoryStream())
                using (var writer = new BinaryWriter(file))
                {
                    writer.Write((byte)'B');
                    writer.Write((byte)'M');
                    writer.Write(14 + info.Length);
                    writer.Write(0);
                    writer.Write(offset);
                    writer.Write(info);
                    file.Position = 0;
                    using (var image = Image.FromStream(file))
                    {
                        return new Bitmap(image);
                    }
                }
            }

            return Clipboard.GetImage() as Bitmap;
        }

        /// <summary>Puts every format a <see cref="ClipboardState"/> copied back on the clipboard.</summary>
        public static void Restore(ClipboardState state)
        {
            var data = new DataObject();
            foreach (System.Collections.DictionaryEntry entry in state.hash)
                data.SetData((string)entry.Key, entry.Value);
            Clipboard.SetDataObject(data, true);
        }
    }
}
