using System;
using System.IO;
using Xunit;
using Zaldaren.Player;

namespace Zaldaren.Tests.Player
{
    public class FileManifestTests
    {
        [Fact]
        public void WrittenManifestMatchesUntilAFileChanges()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "out"));
            try
            {
                File.WriteAllText(Path.Combine(folder.FullName, "a.js"), "var a = 1;");
                Directory.CreateDirectory(Path.Combine(folder.FullName, "sub"));
                File.WriteAllText(Path.Combine(folder.FullName, "sub", "b.js"), "var b = 2;");
                var manifest = new FileInfo(Path.Combine(folder.FullName, PublishManifestFileNames.FileManifestFilename));

                Assert.False(FileManifestValidator.ManifestMatches(manifest));

                FileManifestWriter.WriteFileManifest(manifest);
                Assert.True(FileManifestValidator.ManifestMatches(new FileInfo(manifest.FullName)));

                File.WriteAllText(Path.Combine(folder.FullName, "sub", "b.js"), "var b = 3;");
                Assert.False(FileManifestValidator.ManifestMatches(new FileInfo(manifest.FullName)));
            }
            finally
            {
                folder.Parent.Delete(true);
            }
        }
    }
}
