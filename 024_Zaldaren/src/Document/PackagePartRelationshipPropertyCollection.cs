using System.Collections;
using System.Collections.Generic;
using Zaldaren.Package;

namespace Zaldaren.Document;

/// <summary>
/// The relationships of a package part, read once when the collection is made.
/// </summary>
internal sealed class PackagePartRelationshipPropertyCollection : IEnumerable<RelationshipProperty>
{
    private readonly List<RelationshipProperty> relationships = new List<RelationshipProperty>();

    public PackagePartRelationshipPropertyCollection(IPackagePart part)
    {
        foreach (var relationship in part.GetRelationships())
        {
            relationships.Add(new RelationshipProperty
            {
                Id = relationship.Id,
                RelationshipType = relationship.RelationshipType,
                TargetMode = relationship.TargetMode,
                TargetUri = relationship.TargetUri
            });
        }
    }

    public IEnumerator<RelationshipProperty> GetEnumerator() => relationships.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
