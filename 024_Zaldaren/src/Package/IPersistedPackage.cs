using System;
using System.IO;

namespace Zaldaren.Package;

/// <summary>
/// This interface allows HTML5 package (zip) and Open Xml package (pptx)
/// to store the "root" of its parts/data as the src of IPackage.
/// </summary>
public interface IPersistedPackage
{
    /// <summary>
    /// Access mode the file was opened with; writes need write access.
    /// </summary>
    FileAccess FileOpenAccess { get; }

    IPackageProperties PackageProperties { get; }

    IExtendedFileProperties FileProperties { get; }

    /// <summary>
    /// Relationships here are package-level, sourced from the package root rather than a part.
    /// </summary>
    IPackageRelationship GetRelationship(string id);

    IPackageRelationshipCollection GetRelationshipsByType(string relationshipType);

    IPackageRelationshipCollection GetRelationships();

    /// <summary>
    /// Uses the store's default compression; the overload below sets it explicitly.
    /// </summary>
    IPackagePart CreatePart(Uri partUri, string contentType);

    IPackagePart CreatePart(
        Uri partUri,
        string contentType,
        CompressionOption compressionOption);

    IPackagePart GetPart(Uri partUri);

    /// <summary>
    /// Removes the part by URI; relationships pointing at it are not touched here.
    /// </summary>
    void DeletePart(Uri partUri);

    /// <summary>
    /// Flushes the file after any needed writes
    /// </summary>
    void Flush();

    void Close();
    /// <summary>
    /// Discard closes without flushing pending writes.
    /// </summary>
    void Discard();

    bool RelationshipExists(string id);

    bool PartExists(Uri partUri);

    /// <summary>
    /// A null id lets the store generate one; a given id must not already exist at package level.
    /// </summary>
    IPackageRelationship CreateRelationship(
        Uri targetUri,
        TargetMode targetMode,
        string relationshipType,
        string? id = null);


    void DeleteRelationship(string id);
}
