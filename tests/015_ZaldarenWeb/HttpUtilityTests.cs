using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using Zaldaren.Web;

namespace Zaldaren.Tests.Web
{
    /// <summary>
    /// Images taken from pasted HTML: inline base64 data or a file the img tag points at.
    /// </summary>
    public class HttpUtilityTests
    {
        private static string PngDataUri(Size size)
        {
            using (var bitmap = new Bitmap(size.Width, size.Height))
            {
                return HttpUtility.GetImageDataUri(bitmap, Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Png.Guid), "png");
            }
        }

        [Fact]
        public void AnInlineImageInPastedHtmlIsDecoded()
        {
            string html = "<p>Hi</p><img src=\"" + PngDataUri(new Size(7, 5)) + "\" />";

            Assert.True(HttpUtility.CanDownloadImageFromHtml(html));
            using (var image = HttpUtility.DownloadImageFromHtml(html))
            {
                Assert.Equal(new Size(7, 5), image.Size);
            }
        }

        [Fact]
        public void AnImageFileThatTheTagPointsAtIsRead()
        {
            string path = Path.Combine(Path.GetTempPath(), "zaldaren-web-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(3, 4))
            {
                bitmap.Save(path, ImageFormat.Png);
            }

            try
            {
                using (var image = HttpUtility.DownloadImageFromHtml("<img src=\"" + new Uri(path).AbsoluteUri + "\">"))
                {
                    Assert.Equal(new Size(3, 4), image.Size);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BrokenTagsAndDataGiveNoImage()
        {
            string unclosed = "<img src=\"" + PngDataUri(new Size(2, 2));
            Assert.Null(HttpUtility.DownloadImageFromHtml(unclosed));
            Assert.Null(HttpUtility.DownloadImageFromHtml("<img src=\"data:image/png;base64,bm90IGFuIGltYWdl\">"));
            Assert.Null(HttpUtility.DownloadImageFromHtml("<img src=\"file:///no/such/image.png\">"));
            Assert.False(HttpUtility.CanDownloadImageFromText("<img src=\"http://localhost/a.png\">"));
        }
    }
}
