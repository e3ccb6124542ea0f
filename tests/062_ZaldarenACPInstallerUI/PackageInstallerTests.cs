using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Zaldaren.Tests.ACPInstaller
{
    /// <summary>
    /// The community package installer (062) started as its own process with a package, on the tests'
    /// X display; packages install under the application data folder, here XDG_CONFIG_HOME.
    /// </summary>
    public sealed class PackageInstallerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zaldaren-acp-installer-" + Guid.NewGuid().ToString("N"));

        public PackageInstallerTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private string InstalledFolder => Path.Combine(folder, "config", "Zaldaren", "Engage", "CommunityTemplates");

        /// <summary>A package as a zip: package.xml with the content's attributes, and its images.</summary>
        internal static string WritePackage(string path, string uniqueId, string contentAttributes)
        {
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                void Add(string name, byte[] bytes)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(bytes, 0, bytes.Length);
                }

                Add("package.xml", System.Text.Encoding.UTF8.GetBytes(
                    "<communityPackage application='Engage' applicationMinVersion='1.5' uniqueId='" + uniqueId + "'>" +
                    "<publisher name='A Publisher' /><content " + contentAttributes + " /></communityPackage>"));
                Add("thumb.png", Png(new Size(335, 250)));
                Add("icon.png", Png(new Size(32, 32)));
            }
            return path;
        }

        internal const string FullContent = "title='Templates' description='Some templates' version='2.5' communityWebsite='http://localhost/' thumbFile335x250='thumb.png' iconFile32x32='icon.png'";

        private static byte[] Png(Size size)
        {
            using (var bitmap = new Bitmap(size.Width, size.Height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private Process Start(string package)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.ACP.Installer.UI.exe");
            var startInfo = new ProcessStartInfo(exe, "\"" + package + "\"") { UseShellExecute = false };
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(folder, "config");
            return Process.Start(startInfo);
        }

        private static void EndsWithZero(Process process)
        {
            try
            {
                Assert.True(process.WaitForExit(30000), "The installer did not end.");
                Assert.Equal(0, process.ExitCode);
            }
            finally
            {
                if (!process.HasExited)
                    process.Kill();
            }
        }

        [Fact]
        public void AValidPackageIsInstalledOnceTheUserSaysYes()
        {
            using var process = Start(WritePackage(Path.Combine(folder, "templates.artpkg"), "pkg-1", FullContent));

            Assert.True(X11.PressReturnWhenShown("Install Package", TimeSpan.FromSeconds(30)), "No install question was shown.");
            EndsWithZero(process);
            Assert.True(File.Exists(Path.Combine(InstalledFolder, "pkg-1", "package.xml")));
            Assert.True(File.Exists(Path.Combine(InstalledFolder, "pkg-1", "thumb.png")));
        }

        [Fact]
        public void AnInvalidPackageShowsItsErrorsAndInstallsNothing()
        {
            using var process = Start(WritePackage(Path.Combine(folder, "broken.artpkg"), "pkg-2", "title='Templates' version='2.5' iconFile32x32='icon.png'"));

            var shown = false;
            for (var wait = DateTime.UtcNow.AddSeconds(30); !shown && DateTime.UtcNow < wait; System.Threading.Thread.Sleep(200))
                shown = X11.IsShown("'communityPackage/content/description' value missing from XML.");
            Assert.True(shown, "The errors were not shown.");
            Assert.True(X11.PressReturnWhenShown("Invalid Package", TimeSpan.Zero));
            EndsWithZero(process);
            Assert.False(Directory.Exists(InstalledFolder));
        }
    }
}
