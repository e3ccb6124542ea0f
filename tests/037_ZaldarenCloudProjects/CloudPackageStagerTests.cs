using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.CloudProjects;

namespace Zaldaren.Tests.CloudProjects
{
    /// <summary>
    /// Staging a project package into its outbox: every part becomes a blob named by its SHA-256,
    /// the non-media parts travel as one structure bundle, and a later save of the same stream
    /// reuses what the cloud already confirmed without reading it again.
    /// </summary>
    public sealed class CloudPackageStagerTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "stager-" + Guid.NewGuid().ToString("N"));
        private readonly ProjectOutbox outbox;

        public CloudPackageStagerTests()
        {
            Directory.CreateDirectory(directory);
            outbox = new ProjectOutbox(Path.Combine(directory, "Outbox"));
        }

        public void Dispose() => Directory.Delete(directory, true);

        [Fact]
        public async Task AFirstSaveHashesEveryPartIntoTheOutbox()
        {
            var package = WritePackage("first.story", "slide one");

            var staged = await StageAsync(package, null);

            var media = staged.Manifest.Parts.Single();
            Assert.Equal("/story/media/image.png", media.PartName);
            Assert.Equal(Sha256(MediaBytes), media.Sha256);
            Assert.Equal(MediaBytes, File.ReadAllBytes(outbox.GetBlobPath(media.Sha256)));
            Assert.True(outbox.Contains(staged.Manifest.StructureBundle.Sha256));
            Assert.Equal(new[] { media.Sha256, staged.Manifest.StructureBundle.Sha256 }.OrderBy(h => h), staged.UnconfirmedBlobs.OrderBy(h => h));
            Assert.Equal((1, 0), (staged.HashedPartCount, staged.ReusedPartCount));
        }

        [Fact]
        public async Task ASaveOnAConfirmedBaselineReusesItsMediaAndUnchangedStructure()
        {
            var first = await StageAsync(WritePackage("first.story", "slide one"), null);
            var baseline = new CloudProjectBaseline { Etag = "1", Manifest = first.Manifest, StructureCanonicalHash = first.StructureCanonicalHash };

            var same = await StageAsync(WritePackage("same.story", "slide one"), baseline);
            var changed = await StageAsync(WritePackage("changed.story", "slide two"), baseline);

            Assert.Equal((0, 1), (same.HashedPartCount, same.ReusedPartCount));
            Assert.True(same.IsStructureBundleReused);
            Assert.Empty(same.UnconfirmedBlobs);
            // Only the structure changed: the new bundle is the one blob the cloud lacks.
            Assert.False(changed.IsStructureBundleReused);
            Assert.Equal(new[] { changed.Manifest.StructureBundle.Sha256 }, changed.UnconfirmedBlobs);
        }

        [Fact]
        public void CleanUpKeepsReferencedAndFreshUnconfirmedBlobsAndDropsConfirmedOnes()
        {
            var referenced = Blob("referenced");
            var confirmed = Blob("confirmed");
            var fresh = Blob("fresh");

            var deleted = outbox.CleanUp(
                new HashSet<string> { referenced },
                new HashSet<string> { referenced, confirmed },
                TimeSpan.FromDays(1));

            Assert.Equal(1, deleted);
            Assert.True(outbox.Contains(referenced));
            Assert.False(outbox.Contains(confirmed));
            Assert.True(outbox.Contains(fresh));
        }

        private static readonly byte[] MediaBytes = Enumerable.Range(0, 4096).Select(i => (byte)(i * 7)).ToArray();

        private Task<CloudPackageStager.StageResult> StageAsync(string package, CloudProjectBaseline baseline) =>
            CloudPackageStager.StageAsync(package, "Course", null, baseline, null, outbox, null, CancellationToken.None);

        private string WritePackage(string name, string slideText)
        {
            var path = Path.Combine(directory, name);
            using (var package = System.IO.Packaging.Package.Open(path, FileMode.CreateNew))
            {
                Write(package, "/story/media/image.png", "image/png", MediaBytes);
                Write(package, "/story/slides/slide1.xml", "text/xml", Encoding.UTF8.GetBytes("<slide>" + slideText + "</slide>"));
            }

            return path;
        }

        private static void Write(System.IO.Packaging.Package package, string name, string contentType, byte[] bytes)
        {
            using (var stream = package.CreatePart(new Uri(name, UriKind.Relative), contentType, CompressionOption.Normal).GetStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private string Blob(string content)
        {
            var bytes = Encoding.UTF8.GetBytes(content);
            var sha256 = Sha256(bytes);
            Directory.CreateDirectory(outbox.Directory);
            File.WriteAllBytes(outbox.GetBlobPath(sha256), bytes);
            return sha256;
        }

        private static string Sha256(byte[] bytes)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2")));
            }
        }
    }
}
