using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Zaldaren.ACP.Package;

namespace Zaldaren.Tests.ACPPackage
{
    /// <summary>
    /// A community package: a zip with package.xml and the images it names, read as the package
    /// installer reads it.
    /// </summary>
    public sealed class ACPInfoTests : IDisposable
    {
        private readonly string packagePath = Path.Combine(Path.GetTempPath(), "zaldaren-acp-" + Guid.NewGuid().ToString("N") + ".acp");

        public void Dispose() => File.Delete(packagePath);

        private void WritePackage(string contentAttributes, Size iconSize)
        {
            using (var zip = new ZipOutputStream(File.Create(packagePath)))
            {
                void Add(string name, byte[] bytes)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(bytes, 0, bytes.Length);
                }

                Add("package.xml", System.Text.Encoding.UTF8.GetBytes(
                    "<communityPackage application='Presenter' applicationMinVersion='1.5' uniqueId='pkg-1'>" +
                    "<publisher name='A Publisher' /><content " + contentAttributes + " /></communityPackage>"));
                Add("thumb.png", Png(new Size(335, 250)));
                Add("icon.png", Png(iconSize));
            }
        }

        private static byte[] Png(Size size)
        {
            using (var bitmap = new Bitmap(size.Width, size.Height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private const string FullContent = "title='Templates' description='Some templates' version='2.5' communityWebsite='http://localhost/' thumbFile335x250='thumb.png' iconFile32x32='icon.png'";

        [Fact]
        public void APackageIsReadWithItsImagesFromTheZip()
        {
            WritePackage(FullContent, new Size(32, 32));

            using (var package = new ACPInfo(packagePath))
            {
                Assert.True(package.IsValid, string.Join("; ", package.Errors.Cast<string>()));
                Assert.Equal("Presenter", package.AppName);
                Assert.Equal("pkg-1", package.UniqueId);
                Assert.Equal("A Publisher", package.PublisherName);
                Assert.Equal("Templates", package.ContentTitle);
                Assert.Equal(2.5f, package.ContentVersion);
                Assert.Equal(new Size(335, 250), package.ThumbNailImage.Size);
                Assert.Equal(new Size(32, 32), package.IconImage.Size);
            }
        }

        [Fact]
        public void MissingValuesMakeThePackageInvalidWhileAWronglySizedIconIsOnlyReported()
        {
            WritePackage("title='Templates' version='0.5' iconFile32x32='icon.png'", new Size(16, 16));

            using (var package = new ACPInfo(packagePath))
            {
                Assert.False(package.IsValid);
                Assert.Equal(new[]
                {
                    "'communityPackage/content/description' value missing from XML.",
                    "'communityPackage/content/version' value missing from XML.",
                    "'communityPackage/content/communitywebsite' value missing from XML.",
                    "'communityPackage/content/thumbFile335x250' value missing from XML.",
                    "The communityPackage/content/iconFile32x32 image is sized {Width=16, Height=16}.",
                }, package.Errors.Cast<string>());
            }

            WritePackage(FullContent, new Size(16, 16));

            using (var package = new ACPInfo(packagePath))
            {
                Assert.True(package.IsValid);
                Assert.Single(package.Errors);
            }
        }

        [Fact]
        public void CommentsInThePackageXmlAreSkipped()
        {
            using (var zip = new ZipOutputStream(File.Create(packagePath)))
            {
                var xml = System.Text.Encoding.UTF8.GetBytes(
                    "<communityPackage application='Presenter' applicationMinVersion='1.5' uniqueId='pkg-1'><!-- publisher -->" +
                    "<publisher name='A Publisher' /><content title='Templates'><!-- children --></content></communityPackage>");
                zip.PutNextEntry(new ZipEntry("package.xml"));
                zip.Write(xml, 0, xml.Length);
            }

            using (var package = new ACPInfo(packagePath))
            {
                Assert.Equal("A Publisher", package.PublisherName);
                Assert.Equal("Templates", package.ContentTitle);
            }
        }

        [Fact]
        public void AFileThatIsNoZipIsInvalid()
        {
            File.WriteAllText(packagePath, "not a zip");

            using (var package = new ACPInfo(packagePath))
            {
                Assert.False(package.IsValid);
                Assert.NotEmpty(package.Errors);
            }
        }
    }
}
