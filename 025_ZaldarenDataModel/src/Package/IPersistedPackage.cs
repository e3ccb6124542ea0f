/*
 * Describes the stored package beneath an IPackage. It creates, gets and deletes IPackagePart
 * entries by URI, manages package-level relationships, and exposes its properties and the file
 * access it was opened with.
 */
using System;
using System.IO;

namespace Zaldaren.DataModel.Package
{
    public interface IPersistedPackage
    {
        FileAccess FileOpenAccess { get; }

        IPackageProperties PackageProperties { get; }

        IExtendedFileProperties FileProperties { get; }

        IPackageRelationship GetRelationship(string id);

        IPackageRelationshipCollection GetRelationshipsByType(string relationshipType);

        IPackageRelationshipCollection GetRelationships();

        IPackagePart CreatePart(Uri partUri, string contentType);

        /// <summary>
        /// Same as the overload above but with an explicit CompressionOption, where Normal is 0 and
        /// NotCompressed is -1.
        /// </summary>
        IPackagePart CreatePart(Uri partUri, string contentType, CompressionOption compressionOption);

        IPackagePart GetPart(Uri partUri);

        void DeletePart(Uri partUri);

        void Flush();

        void Close();

        bool RelationshipExists(string id);

        // The URI of the part in question
        bool PartExists(Uri partUri);

        /// <summary>
        /// id defaults to null, so callers may omit it.
        /// </summary>
        IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id = null);

        void DeleteRelationship(string id);
    }
}
