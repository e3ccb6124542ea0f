using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Package;
using Opc = System.IO.Packaging;

namespace Zaldaren.IO.PackagingShim;

internal sealed class PackageRelationshipShim : IPackageRelationship
{
    private readonly Opc.PackageRelationship relationship;

    public PackageRelationshipShim(Opc.PackageRelationship relationship) => this.relationship = relationship;

    public string Id => relationship.Id;

    public string RelationshipType => relationship.RelationshipType;

    public TargetMode TargetMode => (TargetMode)relationship.TargetMode;

    /// <summary>
    /// An internal target is resolved against its source, so it can be passed to GetPart.
    /// </summary>
    public Uri TargetUri => relationship.TargetMode == Opc.TargetMode.Internal
        ? Opc.PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri)
        : relationship.TargetUri;

    public Uri SourceUri => relationship.SourceUri;
}

internal sealed class PackageRelationshipCollectionShim : IPackageRelationshipCollection
{
    private readonly IEnumerable<Opc.PackageRelationship> relationships;

    public PackageRelationshipCollectionShim(IEnumerable<Opc.PackageRelationship> relationships) => this.relationships = relationships;

    public IEnumerator<IPackageRelationship> GetEnumerator() =>
        relationships.Select(relationship => (IPackageRelationship)new PackageRelationshipShim(relationship)).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
