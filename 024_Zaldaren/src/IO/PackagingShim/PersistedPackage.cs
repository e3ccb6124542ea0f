using System;
using System.IO;
using System.Linq;
using Zaldaren.Package;
using Opc = System.IO.Packaging;

namespace Zaldaren.IO.PackagingShim;

/// <summary>
/// An <see cref="IPersistedPackage"/> over a System.IO.Packaging package.
/// </summary>
internal sealed class PersistedPackage : IPersistedPackage
{
    private readonly Opc.Package package;
    private ExtendedFileProperties fileProperties;

    public PersistedPackage(Opc.Package package, FileAccess fileOpenAccess)
    {
        this.package = package;
        FileOpenAccess = fileOpenAccess;
    }

    public FileAccess FileOpenAccess { get; }

    public IPackageProperties PackageProperties => new PackagePropertiesShim(package.PackageProperties);

    public IExtendedFileProperties FileProperties => fileProperties ??= new ExtendedFileProperties(this);

    public IPackageRelationship GetRelationship(string id) => new PackageRelationshipShim(package.GetRelationship(id));

    public IPackageRelationshipCollection GetRelationshipsByType(string relationshipType) =>
        new PackageRelationshipCollectionShim(package.GetRelationshipsByType(relationshipType));

    public IPackageRelationshipCollection GetRelationships() => new PackageRelationshipCollectionShim(package.GetRelationships());

    public IPackagePart CreatePart(Uri partUri, string contentType) => CreatePart(partUri, contentType, CompressionOption.Normal);

    public IPackagePart CreatePart(Uri partUri, string contentType, CompressionOption compressionOption) =>
        new PackagePartShim(this, package.CreatePart(partUri, contentType, (Opc.CompressionOption)compressionOption));

    public IPackagePart GetPart(Uri partUri) => new PackagePartShim(this, package.GetPart(partUri));

    public void DeletePart(Uri partUri) => package.DeletePart(partUri);

    public void Flush()
    {
        fileProperties?.Save();
        package.Flush();
    }

    public void Close()
    {
        if (FileOpenAccess != FileAccess.Read)
        {
            fileProperties?.Save();
        }

        package.Close();
    }

    /// <summary>
    /// Closes the file without writing the file properties held in memory.
    /// </summary>
    public void Discard()
    {
        fileProperties = null;
        package.Close();
    }

    public bool RelationshipExists(string id) => package.RelationshipExists(id);

    public bool PartExists(Uri partUri) => package.PartExists(partUri);

    public IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string? id = null)
    {
        // Mono's packaging reads the relationships only on first use; reading them here first keeps it from
        // reading the empty relationship part it makes when the first relationship comes with an id (without
        // one, choosing the id reads them).
        if (id != null)
        {
            package.RelationshipExists(id);
        }
        return new PackageRelationshipShim(package.CreateRelationship(targetUri, (Opc.TargetMode)targetMode, relationshipType, id));
    }

    public void DeleteRelationship(string id) => package.DeleteRelationship(id);
}
