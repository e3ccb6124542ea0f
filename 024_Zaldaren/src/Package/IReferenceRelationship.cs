using System;

namespace Zaldaren.Package;

/// <summary>
/// Reference relationships
/// </summary>
public interface IReferenceRelationship
{
    /// <summary>
    /// Relationship id as written in the r:id of the source content.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Null until the relationship is attached to a part or package.
    /// </summary>
    IPartContainer? Container { get; set; }

    /// <summary>Type returning the relationship type.</summary>
    string RelationshipType { get; }

    /// <summary>
    /// Call once after construction to set target, mode, type and id.
    /// </summary>
    void Initialize(Uri targetUri, bool isExternal, string relationshipType, string id);
}
