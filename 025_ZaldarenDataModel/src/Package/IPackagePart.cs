/*
 * Describes one stored part: its URI, content type and compression, streams over its content, and
 * the relationships that start from it.
 */
using System;
using System.IO;

namespace Zaldaren.DataModel.Package
{
    public interface IPackagePart
    {
        IPersistedPackage Package { get; }

        Uri Uri { get; }

        string ContentType { get; }

        CompressionOption CompressionOption { get; }

        Stream GetStream();

        /// <summary>
        /// Same as GetStream() but with explicit FileMode and FileAccess from System.IO.
        /// </summary>
        Stream GetStream(FileMode mode, FileAccess access);

        bool RelationshipExists(string id);

        void DeleteRelationship(string id);

        IPackageRelationship GetRelationship(string id);

        IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType);

        /// <summary>
        /// Same as the overload above but with a caller-chosen relationship id.
        /// </summary>
        IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id);

        IPackageRelationshipCollection GetRelationships();

        IPackageRelationshipCollection GetRelationshipsByType(string relationshipType);
    }
}
