/*
 * Describes one relationship: its id, its type, its source and target URIs, and whether the target
 * is internal or external.
 */
using System;

namespace Zaldaren.DataModel.Package
{
    public interface IPackageRelationship
    {
        string Id { get; }

        string RelationshipType { get; }

        Uri SourceUri { get; }

        Uri TargetUri { get; }

        TargetMode TargetMode { get; }
    }
}
