using System.Collections.Generic;

namespace Zaldaren.Package;

/// <summary>
/// Resembles a container of packaged parts and one level of relationships
/// </summary>
/// <remarks>
/// Packages and parts can have relationships to other parts within the package so a
/// package
/// can contain
/// many parts that reference each other as part of the package.
/// </remarks>
public interface IPartContainer
{
    /// <summary>
    /// Owning package; a package returns itself here through IPartContainer.
    /// </summary>
    IPackage Package { get; }

    IEnumerable<IDataPartReferenceRelationship> DataPartReferenceRelationships { get; }

    IEnumerable<IIdPartPair> Parts { get; }

    /// <summary>
    /// Null for top-level containers with no parent part.
    /// </summary>
    IPart Parent { get; }

    /// <summary>
    /// Used for parts whose content type is fixed by their type; the second overload takes an
    /// explicit content type.
    /// </summary>
    T AddNewPart<T>(string id) where T : IPart, IFixedContentTypePart;
    T AddNewPart<T>(string contentType, string id) where T : IPart;

    /// <summary>
    /// Counts only parts directly related to this container.
    /// </summary>
    int GetPartsCountOfType<T>() where T : IPart;

    bool DeletePart(IPart part);

    /// <summary>
    /// Deletes parts of type T and their descendants.
    /// </summary>
    void DeletePartsRecursivelyOfTypeBase<T>() where T : IPart;

    /// <summary>
    /// processedParts stops revisits where parts reference each other; toBeDeletedParts gathers
    /// what will be removed.
    /// </summary>
    void DeleteAllParts(
        Dictionary<IPart, bool> processedParts,
        Dictionary<IPart, bool> toBeDeletedParts);

    /// <summary>
    /// Removes the relationship only; the target part stays until orphan removal.
    /// </summary>
    void DeleteRelationship(string id);

    void DeleteReferenceRelationship(IReferenceRelationship referenceRelationship);
    void DeleteAllRelationships();

    /// <summary>
    /// This does one level of relationship of this container and adds parts to the dictionary
    /// </summary>
    void FindAllReachableParts(IDictionary<IPart, bool> reachableParts);

    /// <summary>
    /// Looks up a directly related part by relationship id.
    /// </summary>
    IPart GetPartById(string id);

    /// <summary>
    /// Only parts one relationship away are returned.
    /// </summary>
    IEnumerable<T> GetPartsOfType<T>() where T : class, IPart;

    /// <summary>
    /// Relationship from this container to a media part; the returned id is what content refers to.
    /// </summary>
    IMediaReferenceRelationship AddMediaReferenceRelationship(IMediaDataPart mediaDataPart);
    T AddDataPartReferenceRelationship<T>(IDataPart dataPart) where T : IDataPartReferenceRelationship;
    T AddMediaReferenceRelationship<T>(IMediaDataPart mediaDataPart) where T : IMediaReferenceRelationship;
}
