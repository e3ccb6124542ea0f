using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using Zaldaren.Document.Parts;
using Zaldaren.Package;
using Zaldaren.Properties;
using TargetMode = Zaldaren.Package.TargetMode;

namespace Zaldaren.Document;

/// <summary>
///     Base of the package and of its parts: keeps the child parts by relationship id and the
///     relationships to data parts, and adds, finds, loads and deletes them.
/// </summary>
public abstract class XPartContainer : IPartContainer
{
    /// <summary>
    ///     The child parts of this container, by the id of the relationship that targets them.
    /// </summary>
    internal Dictionary<string, IPart> PartDictionary { get; } = new Dictionary<string, IPart>();

    internal Dictionary<string, IPart> ChildrenParts => PartDictionary;

    /// <summary>
    ///     Relationships from this container to parts it does not own (data parts).
    /// </summary>
    internal List<IReferenceRelationship> ReferenceRelationshipList { get; } = new List<IReferenceRelationship>();

    public abstract IPackage Package { get; }

    public abstract IPart Parent { get; }

    public IEnumerable<IDataPartReferenceRelationship> DataPartReferenceRelationships =>
        ReferenceRelationshipList.OfType<IDataPartReferenceRelationship>();

    public IEnumerable<IIdPartPair> Parts =>
        PartDictionary.Select(pair => (IIdPartPair)new IdPartPair(pair.Key, pair.Value)).ToList();

    protected abstract void ThrowIfObjectDisposed();

    public abstract IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType);

    public abstract IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType,
        string id);

    public abstract void DeleteRelationship(string id);

    /// <summary>
    ///     Creates the part for a relationship type met while loading; null leaves the target unloaded.
    /// </summary>
    protected virtual IPart CreatePartCore(string relationshipType) => null;

    public T AddNewPart<T>(string id) where T : IPart, IFixedContentTypePart
    {
        var part = (T)Activator.CreateInstance(typeof(T), true);
        InitPart(part, ((IFixedContentTypePart)part).ContentType, id);
        return part;
    }

    public T AddNewPart<T>(string contentType, string id) where T : IPart
    {
        var part = (T)Activator.CreateInstance(typeof(T), true);
        InitPart(part, contentType, id);
        return part;
    }

    /// <summary>
    ///     Creates the part's package part and relates it to this container; a null id lets the package choose one.
    /// </summary>
    protected void InitPart(IPart part, string contentType, string id = null)
    {
        ThrowIfObjectDisposed();
        if (id != null && PartDictionary.ContainsKey(id))
        {
            throw new ArgumentException(ExceptionMessages.RelationshipIdConflict, nameof(id));
        }

        part.CreateInternal(Package, Parent, contentType, null);
        var relationship = CreateRelationship(part.Uri, TargetMode.Internal, part.RelationshipType, id);
        PartDictionary.Add(relationship.Id, part);
    }

    public IPart GetPartById(string id)
    {
        ThrowIfObjectDisposed();
        return PartDictionary.TryGetValue(id, out var part) ? part : null;
    }

    public IEnumerable<T> GetPartsOfType<T>() where T : class, IPart => PartDictionary.Values.OfType<T>();

    public int GetPartsCountOfType<T>() where T : IPart => PartDictionary.Values.OfType<T>().Count();

    /// <summary>
    ///     Removes the relationship to the part; the part and its descendants that the package no longer reaches are
    ///     destroyed.
    /// </summary>
    public bool DeletePart(IPart part)
    {
        ThrowIfObjectDisposed();
        var ids = PartDictionary.Where(pair => pair.Value == part).Select(pair => pair.Key).ToList();
        if (ids.Count == 0)
        {
            return false;
        }

        foreach (var id in ids)
        {
            DeleteRelationship(id);
            PartDictionary.Remove(id);
        }

        var reachableParts = new Dictionary<IPart, bool>();
        Package.FindAllReachableParts(reachableParts);
        var toBeDeletedParts = new Dictionary<IPart, bool> { [part] = true };
        part.DeleteAllParts(new Dictionary<IPart, bool> { [part] = true }, toBeDeletedParts);
        foreach (var deletedPart in toBeDeletedParts.Keys.Where(p => !reachableParts.ContainsKey(p)))
        {
            deletedPart.Destroy();
        }

        return true;
    }

    public void DeletePartsRecursivelyOfTypeBase<T>() where T : IPart
    {
        foreach (var part in PartDictionary.Values.OfType<T>().Distinct().ToList())
        {
            DeletePart(part);
        }
    }

    /// <summary>
    ///     Gathers every part below this container into toBeDeletedParts, each visited once.
    /// </summary>
    public void DeleteAllParts(Dictionary<IPart, bool> processedParts, Dictionary<IPart, bool> toBeDeletedParts)
    {
        foreach (var child in PartDictionary.Values)
        {
            if (processedParts.ContainsKey(child))
            {
                continue;
            }

            processedParts.Add(child, true);
            toBeDeletedParts[child] = true;
            child.DeleteAllParts(processedParts, toBeDeletedParts);
        }
    }

    public void DeleteReferenceRelationship(IReferenceRelationship referenceRelationship)
    {
        ThrowIfObjectDisposed();
        if (!ReferenceRelationshipList.Remove(referenceRelationship))
        {
            throw new KeyNotFoundException(ExceptionMessages.NoSpecifiedReferenceRelationship);
        }

        DeleteRelationship(referenceRelationship.Id);
    }

    public void DeleteAllRelationships()
    {
        ThrowIfObjectDisposed();
        foreach (var id in PartDictionary.Keys.Concat(ReferenceRelationshipList.Select(r => r.Id)).ToList())
        {
            DeleteRelationship(id);
        }

        PartDictionary.Clear();
        ReferenceRelationshipList.Clear();
    }

    public virtual void FindAllReachableParts(IDictionary<IPart, bool> reachableParts)
    {
        foreach (var child in ChildrenParts.Values)
        {
            if (!reachableParts.ContainsKey(child))
            {
                child.FindAllReachableParts(reachableParts);
            }
        }
    }

    public IMediaReferenceRelationship AddMediaReferenceRelationship(IMediaDataPart mediaDataPart) =>
        AddMediaReferenceRelationship<MediaReferenceRelationship>(mediaDataPart);

    public T AddMediaReferenceRelationship<T>(IMediaDataPart mediaDataPart) where T : IMediaReferenceRelationship =>
        AddDataPartReferenceRelationship<T>(mediaDataPart);

    public T AddDataPartReferenceRelationship<T>(IDataPart dataPart) where T : IDataPartReferenceRelationship
    {
        ThrowIfObjectDisposed();
        if (dataPart.Package != Package)
        {
            throw new InvalidOperationException(ExceptionMessages.ForeignDataPart);
        }

        var reference = (T)Activator.CreateInstance(typeof(T), true);
        var relationship = CreateRelationship(dataPart.Uri, TargetMode.Internal, reference.RelationshipType);
        reference.Initialize(this, dataPart, relationship.RelationshipType, relationship.Id);
        ReferenceRelationshipList.Add(reference);
        return reference;
    }

    /// <summary>
    ///     Loads the targets of the source's relationships: media relationships become references to the package's
    ///     data parts, other internal targets become child parts (each part loaded once, via loadedParts). External
    ///     targets and parts of unknown types stay in the persisted package untouched.
    /// </summary>
    internal void LoadReferencedPartsAndRelationships(IPackage package, IPart sourcePart,
        IEnumerable<RelationshipProperty> relationships, Dictionary<Uri, IPart> loadedParts)
    {
        var sourceUri = sourcePart?.Uri ?? new Uri("/", UriKind.Relative);
        foreach (var relationship in relationships)
        {
            if (relationship.TargetMode == TargetMode.External)
            {
                continue;
            }

            var targetUri = PackUriHelper.ResolvePartUri(sourceUri, relationship.TargetUri);
            if (relationship.RelationshipType == RelationshipTypes.Media)
            {
                var dataPart = package.FindDataPart(targetUri);
                if (dataPart == null)
                {
                    dataPart = new MediaDataPart();
                    dataPart.Load(package, package.PersistedPackage.GetPart(targetUri));
                    package.AddDataPartToList(dataPart);
                }

                var reference = new MediaReferenceRelationship();
                reference.Initialize(this, dataPart, relationship.RelationshipType, relationship.Id);
                ReferenceRelationshipList.Add(reference);
                continue;
            }

            if (!loadedParts.TryGetValue(targetUri, out var child))
            {
                child = CreatePartCore(relationship.RelationshipType);
                if (child == null)
                {
                    continue;
                }

                loadedParts.Add(targetUri, child);
                child.Load(package, sourcePart, targetUri, relationship.Id, loadedParts);
            }

            PartDictionary.Add(relationship.Id, child);
        }
    }
}
