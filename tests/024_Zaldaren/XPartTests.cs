using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using IPartExtensionProvider = Zaldaren.DataModel.Package.IPartExtensionProvider;
using Zaldaren.Document;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;
using TargetMode = Zaldaren.Package.TargetMode;

namespace Zaldaren.Tests.Foundation
{
    public sealed class XPartTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");

        public void Dispose() => File.Delete(path);

        [Fact]
        public void APartAndItsChildPartWrittenThroughXPartAreReadBackAfterReopening()
        {
            using (var package = new ShimPackage(PackageShim.Open(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None)))
            {
                var note = package.AddNewPart<NotePart>("application/note+xml", "n1");
                var comment = note.AddNewPart<CommentPart>("application/comment+xml", "c1");
                note.Document = new XDocument(new XElement("note", "two slides"));
                comment.Document = new XDocument(new XElement("comment", "looks fine"));
                note.Save();
                comment.Save();
                Assert.Equal(new Uri("/notes/comments/comment.xml", UriKind.Relative), comment.Uri);
            }

            var persisted = PackageShim.Open(path);
            using (var package = new ShimPackage(persisted))
            {
                var relationship = persisted.GetRelationshipsByType("note").Single();
                var note = new NotePart();
                note.Load(package, null, relationship.TargetUri, relationship.Id, new Dictionary<Uri, IPart>());

                Assert.Equal("two slides", note.Document.Root.Value);
                Assert.True(note.Loaded);
                var comment = Assert.IsType<CommentPart>(note.GetPartById("c1"));
                Assert.Equal("looks fine", comment.Document.Root.Value);
                Assert.Null(note.GetPartById("n1"));
            }
        }

        private sealed class NotePart : XPart
        {
            public override string RelationshipType => "note";

            protected internal override string TargetName => "note";

            protected internal override string TargetPath => "notes";

            protected override IPart CreatePartCore(string relationshipType) =>
                relationshipType == "comment" ? new CommentPart() : null;
        }

        private sealed class CommentPart : XPart
        {
            public override string RelationshipType => "comment";

            protected internal override string TargetName => "comment";

            protected internal override string TargetPath => "comments";
        }

        private sealed class Extensions : Dictionary<string, string>, IPartExtensionProvider
        {
            public void MakeSurePartExtensionExist(string contentType, string partExtension) => this[contentType] = partExtension;
        }

        /// <summary>
        /// The package side XPart calls, over the packaging shim; what the test does not reach is not supported.
        /// </summary>
        private sealed class ShimPackage : XPartContainer, IPackage
        {
            public ShimPackage(IPersistedPackage persistedPackage) => PersistedPackage = persistedPackage;

            public IPersistedPackage PersistedPackage { get; }

            public IPartExtensionProvider PartExtensionProvider { get; } = new Extensions();

            public override IPackage Package => this;

            public override IPart Parent => null;

            protected override void ThrowIfObjectDisposed()
            {
            }

            public override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType) =>
                PersistedPackage.CreateRelationship(targetUri, targetMode, relationshipType);

            public override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id) =>
                PersistedPackage.CreateRelationship(targetUri, targetMode, relationshipType, id);

            public override void DeleteRelationship(string id) => PersistedPackage.DeleteRelationship(id);

            public Uri GetUniquePartUri(string contentType, Uri parentUri, string targetPath, string targetName, string targetExt) =>
                PackUriHelper.ResolvePartUri(parentUri, new Uri(targetPath + "/" + targetName + targetExt, UriKind.Relative));

            public void ReserveUri(string contentType, Uri partUri)
            {
            }

            public IPackagePart CreatePackagePart(Uri partUri, string contentType) => PersistedPackage.CreatePart(partUri, contentType);

            public void Dispose() => PersistedPackage.Close();

            public IMainPart MainPart => throw new NotSupportedException();
            public IPart SummaryPart => throw new NotSupportedException();
            public IPackageProperties PackageProperties => throw new NotSupportedException();
            public IExtendedFileProperties FileProperties => throw new NotSupportedException();
            public string FilePath => throw new NotSupportedException();
            public IEnumerable<IDataPart> DataParts => throw new NotSupportedException();
            public IPackageErrors Errors => throw new NotSupportedException();
            public IMainPart AddMainPart() => throw new NotSupportedException();
            public IPart AddSummaryPart() => throw new NotSupportedException();
            public void Release() => throw new NotSupportedException();
            public void Reload() => throw new NotSupportedException();
            public void Save() => throw new NotSupportedException();
            public void Close() => throw new NotSupportedException();
            public bool DeletePart(IDataPart dataPart) => throw new NotSupportedException();
            public void RemoveOrphanedDataParts() => throw new NotSupportedException();
            public IDataPart AddDataPartToList(IDataPart dataPart) => throw new NotSupportedException();
            public IDataPart FindDataPart(Uri partUri) => throw new NotSupportedException();
            public IPackagePart PreparePackagePartForWrite(IPackagePart packagePart, Stream content) => throw new NotSupportedException();
            public IMediaDataPart GetMediaDataPart(string targetName) => throw new NotSupportedException();
        }
    }
}
