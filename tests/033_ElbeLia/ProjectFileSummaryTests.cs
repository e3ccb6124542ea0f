using System;
using System.IO;
using System.Text;
using OpenMcdf;
using Xunit;

namespace Zaldaren.Tests.AuthoringForms
{
    public sealed class ProjectFileSummaryTests
    {
        // A project of the older storage format: a compound file whose summary information holds
        // the title (in code page 1252) and a 2 x 1 thumbnail as a device-independent bitmap.
        [Fact]
        public void AStorageProjectGivesTheTitleAndThumbnailOfItsSummary()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".story");
            try
            {
                using (var root = RootStorage.Create(path))
                using (var stream = root.CreateStream("\u0005SummaryInformation"))
                {
                    var data = SummaryInformation("Quarterly review", Dib());
                    stream.Write(data, 0, data.Length);
                }

                var (title, thumbnail) = ElbeLia.Forms.ProjectFileSummary.Read(path);
                using (thumbnail)
                {
                    Assert.Equal("Quarterly review", title);
                    Assert.Equal(new System.Drawing.Size(2, 1), thumbnail.Size);
                    Assert.Equal(255, ((System.Drawing.Bitmap)thumbnail).GetPixel(1, 0).R);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // 24 bits a pixel, one row: a blue pixel and a red one (stored blue, green, red), padded to 4 bytes.
        private static byte[] Dib()
        {
            var dib = new MemoryStream();
            var w = new BinaryWriter(dib);
            w.Write(40); w.Write(2); w.Write(1); w.Write((short)1); w.Write((short)24);
            w.Write(0); w.Write(8); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(new byte[] { 255, 0, 0, 0, 0, 255, 0, 0 });
            return dib.ToArray();
        }

        private static byte[] SummaryInformation(string title, byte[] dib)
        {
            var text = Encoding.GetEncoding(1252).GetBytes(title + "\0");
            var textPadded = (text.Length + 3) / 4 * 4;
            var codePage = 8;
            var titleValue = 8 + textPadded;
            var set = new MemoryStream();
            var w = new BinaryWriter(set);
            w.Write(0); // size, written below
            w.Write(3);
            w.Write(1); w.Write(32);
            w.Write(2); w.Write(32 + codePage);
            w.Write(0x11); w.Write(32 + codePage + titleValue);
            w.Write((short)2); w.Write((short)0); w.Write((short)1252); w.Write((short)0);
            w.Write((short)0x1E); w.Write((short)0); w.Write(text.Length); w.Write(text); w.Write(new byte[textPadded - text.Length]);
            w.Write((short)0x47); w.Write((short)0); w.Write(8 + dib.Length); w.Write(-1); w.Write(8); w.Write(dib);
            w.Seek(0, SeekOrigin.Begin);
            w.Write((int)set.Length);

            var file = new MemoryStream();
            var h = new BinaryWriter(file);
            h.Write((ushort)0xFFFE); h.Write((ushort)0); h.Write(0); h.Write(new byte[16]); h.Write(1);
            h.Write(new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9").ToByteArray()); h.Write(48);
            h.Write(set.ToArray());
            return file.ToArray();
        }
    }
}
