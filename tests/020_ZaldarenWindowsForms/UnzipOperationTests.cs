using System;
using System.IO;
using System.IO.Compression;
using Xunit;
using Zaldaren.IO;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    public class UnzipOperationTests
    {
        private sealed class TempFolderPathHelper : IPathHelper
        {
            public string Folder { get; } = Path.Combine(Path.GetTempPath(), "i6-unzip-" + Guid.NewGuid().ToString("N"));

            public string GetTempPath() => Path.GetTempPath();

            public string GetTempFileName(string fileExtension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + fileExtension);

            public string GetTempFolderFullName() => Folder;

            public bool IsValidFilePath(string filePath) => true;
        }

        /// <summary>The operation the toolkit registers for IUnzipOperation (it is internal).</summary>
        private static IUnzipOperation CreateOperation(IPathHelper pathHelper) =>
            (IUnzipOperation)Activator.CreateInstance(
                typeof(IUnzipOperation).Assembly.GetType("Zaldaren.Windows.Forms.UnZipToTemporaryDirectoryOperation", true),
                pathHelper);

        private static MemoryStream CreateZip(params (string name, string text)[] entries)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
            {
                foreach (var (name, text) in entries)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                        writer.Write(text);
                }
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ZipIsUnpackedIntoTheTemporaryFolder()
        {
            var pathHelper = new TempFolderPathHelper();
            try
            {
                using (var zip = CreateZip(("index.html", "<p>start</p>"), ("images/logo.txt", "logo")))
                {
                    string folder = CreateOperation(pathHelper).Unzip(zip);

                    Assert.Equal(pathHelper.Folder, folder);
                    Assert.Equal("<p>start</p>", File.ReadAllText(Path.Combine(folder, "index.html")));
                    Assert.Equal("logo", File.ReadAllText(Path.Combine(folder, "images", "logo.txt")));
                }
            }
            finally
            {
                if (Directory.Exists(pathHelper.Folder))
                    Directory.Delete(pathHelper.Folder, true);
            }
        }
    }
}
