using System;
using System.IO;
using Xunit;
using Zaldaren.ThreeSixty.Model.CloudProjects;

namespace Zaldaren.Tests.ThreeSixtyModel
{
    public sealed class CloudProjectFileWriterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ZaldarenTests" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void WritesIntoANewFolderAndReplacesAnEarlierCopyLeavingNoStagingFile()
        {
            var path = Path.Combine(folder, "account", "projects.json");

            CloudProjectFileWriter.WriteAllTextAtomically(path, "[1]");
            CloudProjectFileWriter.WriteAllTextAtomically(path, "[1,2]");

            Assert.Equal("[1,2]", File.ReadAllText(path));
            Assert.Equal(new[] { path }, Directory.GetFiles(Path.GetDirectoryName(path)));
        }

        [Fact]
        public void AReplaceThatKeepsFailingIsRethrownAndTheStagingFileRemoved()
        {
            // A folder stands where the file should go, so every move fails.
            var path = Path.Combine(folder, "projects.json");
            Directory.CreateDirectory(path);

            Assert.ThrowsAny<IOException>(() => CloudProjectFileWriter.WriteAllTextAtomically(path, "[1]"));
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
