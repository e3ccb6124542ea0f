using System.Drawing;
using System.Drawing.Imaging;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureModel
{
    public class MemoryMappedBitmapTests
    {
        [Fact]
        public void ReaderOpenedByHandleSeesWritersFrame()
        {
            using var writer = new MemoryMappedBitmap(4, 3, PixelFormat.Format32bppArgb);
            using (var frame = writer.GetBitmap())
            {
                frame.SetPixel(2, 1, Color.FromArgb(255, 10, 20, 30));
            }

            using var reader = new MemoryMappedBitmap(writer.Handle);
            using var shared = reader.GetBitmap();

            Assert.Equal(new Size(4, 3), shared.Size);
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), shared.GetPixel(2, 1).ToArgb());
        }
    }
}
