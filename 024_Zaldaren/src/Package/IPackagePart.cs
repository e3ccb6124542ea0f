using System;
using System.IO;

namespace Zaldaren.Package;

/// <summary>Represents the type of component that is dealt with in isolation from others.</summary>
public interface IPackagePart
{
    /// <summary>Specifies the package to which this part belongs.</summary>
    IPersistedPackage Package { get; }

    /// <summary>Specifies the URI for this part.</summary>
    Uri Uri { get; }

    /// <summary>Specifies the content type of the data stream of this part.</summary>
    string ContentType { get; }

    /// <summary>The compression type for this part.</summary>
    CompressionOption CompressionOption { get; }

    /// <summary>
    /// Returns the stream representative of the part if the part content is not empty;
    /// otherwise, an ArgumentException is thrown.
    /// </summary>
    /// <returns>Stream</returns>
    Stream GetStream();

    /// <summary>
    /// Returns the stream representative of the part if the part content is not empty;
    /// otherwise, an ArgumentException is thrown.
    /// </summary>
    /// <returns>Stream</returns>
    Stream GetStream(FileMode mode, FileAccess access);

    /// <summary>Returns a collection of all relationships that are owned by the current Part.</summary>
    /// <returns></returns>
    IPackageRelationshipCollection GetRelationships();

    /// <summary>
    /// Use before GetRelationship, which throws ArgumentException for an unknown id.
    /// </summary>
    bool RelationshipExists(string id);

    /// <summary>
    /// Removes only the relationship entry owned by this part, not the target part.
    /// </summary>
    void DeleteRelationship(string id);

    /// <summary>
    /// Returns an IPackageRelationship instance with the specified identifier if there exist a relationship with the given id
    /// that takes the Part as its source; otherwise, an ArgumentException is thrown.
    /// </summary>
    /// <param name="id">
    /// Relationship identifier.
    /// </param>
    IPackageRelationship GetRelationship(string id);

    /// <summary>Get all relationships with the given relationship type from the Part's relationships.</summary>
    /// <returns></returns>
    IPackageRelationshipCollection GetRelationshipsByType(string relationshipType);

    /// <summary>Creates a relationship between the current Part and a target uri.</summary>
    /// <param name="targetUri">
    /// Uri to the target object. This can either be internal or external to the package.
    /// For internal relationships, the URI can be a complete absolute part URI or a relative reference.
    /// This means that the URI can optionally contain a fragment. The partname and query can be specified,
    /// but should be ignored by the implementation. The package implementer shall handle the case where
    /// a trailing '/' is appended to the target URI.
    /// </param>
    /// <param name="targetMode">The TargetMode indicates whether the relationship is internal or external.</param>
    /// <param name="relationshipType">Type specifying the role that a relationship with the target will play.</param>
    /// <returns>A package relationship with the indicated source and target.</returns>
    IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType);

    /// <summary>
    /// Same as the overload above but with a caller-chosen id; the id must be unique within this
    /// source part.
    /// </summary>
    IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id);
}
