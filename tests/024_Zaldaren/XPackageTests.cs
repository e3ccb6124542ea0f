using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zaldaren.Document;
using Zaldaren.Document.Parts;
using Zaldaren.Package;

namespace Zaldaren.Tests.Foundation
{
    public sealed class XPackageTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");

        public void Dispose() => File.Delete(path);

        [Fact]
        public void APackageSavedWithItsMainPartThemeMediaAndManifestIsReadBackAsTheSameTree()
        {
            using (var package = new TestPackage(path, FileMode.Create, FileAccess.ReadWrite))
            {
                var main = package.AddMainPart();
                main.Document = new XDocument(new XElement("project", "slides"));
                var theme = main.AddNewPart<ThemePart>("rId6");
                theme.Document = new XDocument(new XElement("theme", new XAttribute("name", "Blue")));
                var manifest = package.AddNewPart<FeatureManifestPart>(ContentTypes.FeatureManifest, "rId7");
                manifest.Document = new XDocument(new XElement("features", new XElement("TextStyles")));
                var media = main.AddMediaDataPart(MediaDataPartType.Jpeg, "thumbnail");
                using (var stream = media.Write())
                {
                    stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                }
                main.AddMediaReferenceRelationship(media);
                package.Save();
            }

            using (var package = new TestPackage(path, FileMode.Open, FileAccess.Read))
            {
                Assert.Equal("slides", package.MainPart.Document.Root.Value);
                var theme = package.MainPart.GetPartsOfType<ThemePart>().Single();
                Assert.Equal("Blue", (string)theme.Document.Root.Attribute("name"));
                Assert.Equal("TextStyles", package.GetPartsOfType<FeatureManifestPart>().Single().Document.Root.Elements().Single().Name.LocalName);
                using (var stream = package.GetMediaDataPart("thumbnail").Read())
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    Assert.Equal(new byte[] { 1, 2, 3 }, copy.ToArray());
                }
            }
        }

        [Fact]
        public void APackageWhoseMainPartIsOfAnotherKindIsRefused()
        {
            using (var package = new TestPackage(path, FileMode.Create, FileAccess.ReadWrite, "application/other+xml"))
            {
                package.AddMainPart().Document = new XDocument(new XElement("other"));
                package.Save();
            }

            Assert.Throws<XPackageException>(() => new TestPackage(path, FileMode.Open, FileAccess.Read));
        }

        private sealed class TestMainPart : MainPart
        {
            public TestMainPart()
            {
            }

            protected internal override string TargetName => "project";

            protected internal override string TargetPath => "story";
        }

        private sealed class TestPackage : XPackage
        {
            private const string MainContentType = "application/story+xml";
            private readonly string mainContentType;

            public TestPackage(string path, FileMode fileMode, FileAccess fileAccess, string mainContentType = MainContentType)
                : base(path, fileMode, fileAccess)
            {
                this.mainContentType = mainContentType;
            }

            public override IMainPart MainPart => GetSubPartOfType<TestMainPart>();

            public override IMainPart AddMainPart()
            {
                var part = new TestMainPart();
                InitPart(part, mainContentType);
                return part;
            }

            protected override bool IsValidMainPartContentType(string contentType) => contentType == MainContentType;

            protected override IPart CreatePartCore(string relationshipType) =>
                relationshipType == RelationshipTypes.Main ? new TestMainPart() : base.CreatePartCore(relationshipType);
        }
    }
}
