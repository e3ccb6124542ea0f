using System;
using System.IO;
using Zaldaren.Package;
using Opc = System.IO.Packaging;

namespace Zaldaren.IO.PackagingShim;

internal sealed class PackagePartShim : IPackagePart
{
    private readonly Opc.PackagePart part;

    public PackagePartShim(IPersistedPackage package, Opc.PackagePart part)
    {
        Package = package;
        this.part = part;
    }

    public IPersistedPackage Package { get; }

    public Uri Uri => part.Uri;

    public string ContentType => part.ContentType;

    public CompressionOption CompressionOption => (CompressionOption)part.CompressionOption;

    public Stream GetStream() => part.GetStream();

    public Stream GetStream(FileMode mode, FileAccess access) => part.GetStream(mode, access);

    public IPackageRelationshipCollection GetRelationships() => new PackageRelationshipCollectionShim(part.GetRelationships());

    public bool RelationshipExists(string id) => part.RelationshipExists(id);

    public void DeleteRelationship(string id) => part.DeleteRelationship(id);

    public IPackageRelationship GetRelationship(string id) => new PackageRelationshipShim(part.GetRelationship(id));

    public IPackageRelationshipCollection GetRelationshipsByType(string relationshipType) =>
        new PackageRelationshipCollectionShim(part.GetRelationshipsByType(relationshipType));

    public IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType) =>
        CreateRelationship(targetUri, targetMode, relationshipType, null);

    public IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id)
    {
        // Read the relationships first, as PersistedPackage.CreateRelationship does, for Mono's packaging.
        if (id != null)
        {
            part.RelationshipExists(id);
        }
        return new PackageRelationshipShim(part.CreateRelationship(targetUri, (Opc.TargetMode)targetMode, relationshipType, id));
    }
}
