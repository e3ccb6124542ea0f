/*
 * Gives a package or a part the operations on its child parts: adding, finding, counting and
 * deleting them by relationship id or by type, and linking data parts and media data parts through
 * reference relationships. IPackage and IPart both extend it, so the same calls work at the root
 * and at any level of the tree.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    // Provides a parent for Parts.
    // Not to be confused with the System.ComponentModel.IContainer
    public interface IPartContainer
    {
        IPackage Package { get; }

        IEnumerable<IDataPartReferenceRelationship> DataPartReferenceRelationships { get; }

        IEnumerable<IIdPartPair> Parts { get; }

        IPart Parent { get; }

        /// <summary>
        /// This overload takes no content type and accepts only part types that also implement
        /// IFixedContentTypePart; the overload below takes the content type from the caller.
        /// </summary>
        T AddNewPart<T>(string id) where T : IPart, IFixedContentTypePart;

        T AddNewPart<T>(string contentType, string id) where T : IPart;

        int GetPartsCountOfType<T>() where T : IPart;

        bool DeletePart(IPart part);

        void DeletePartsRecursivelyOfTypeBase<T>() where T : IPart;

        /// <summary>
        /// Callers pass both maps; each one is keyed by part with a bool value.
        /// </summary>
        void DeleteAllParts(
            Dictionary<IPart, bool> processedParts,
            Dictionary<IPart, bool> toBeDeletedParts);

        void DeleteRelationship(string id);

        void DeleteReferenceRelationship(IReferenceRelationship referenceRelationship);

        void DeleteAllRelationships();

        void FindAllReachableParts(IDictionary<IPart, bool> reachableParts);

        IPart GetPartById(string id);

        /// <summary>
        /// T must be a class here, unlike in GetPartsCountOfType&lt;T&gt;.
        /// </summary>
        IEnumerable<T> GetPartsOfType<T>() where T : class, IPart;

        IMediaReferenceRelationship AddMediaReferenceRelationship(IMediaDataPart mediaDataPart);

        T AddDataPartReferenceRelationship<T>(IDataPart dataPart) where T : IDataPartReferenceRelationship;

        T AddMediaReferenceRelationship<T>(IMediaDataPart mediaDataPart) where T : IMediaReferenceRelationship;
    }
}
