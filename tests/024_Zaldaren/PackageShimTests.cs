using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zaldaren.Document;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;

namespace Zaldaren.Tests.Foundation
{
    public sealed class PackageShimTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");

        public void Dispose() => File.Delete(path);

        [Fact]
        public void APartWrittenWithItsRelationshipAndFilePropertiesIsReadBack()
        {
            var partUri = new Uri("/docProps/summary.xml", UriKind.Relative);
            var package = PackageShim.Open(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            var part = package.CreatePart(partUri, "application/xml");
            using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
            {
                new XDocument(new XElement("summary", "two slides")).Save(stream);
            }
            package.CreateRelationship(partUri, TargetMode.Internal, "metadata/summary");
            package.FileProperties.Company = "Example";
            package.Close();

            using (var properties = XPackageProperties.Open(path))
            using (var summary = properties.Summary)
            {
                Assert.Equal("two slides", XDocument.Load(summary).Root.Value);
                Assert.Null(properties.Thumbnail);
            }

            var reopened = PackageShim.Open(path);
            try
            {
                Assert.Equal("Example", reopened.FileProperties.Company);
                Assert.Equal(partUri, reopened.GetRelationshipsByType("metadata/summary").Single().TargetUri);
                Assert.False(reopened.PartExists(new Uri("/docProps/missing.xml", UriKind.Relative)));
            }
            finally
            {
                reopened.Close();
            }
        }
    }
}
