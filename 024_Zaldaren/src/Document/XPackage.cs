using System;
using System.Collections.Generic;
using System.IO;
using PackUriHelper = System.IO.Packaging.PackUriHelper;
using System.Linq;
using Zaldaren.Document.Parts;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;
using IPartExtensionProvider = Zaldaren.DataModel.Package.IPartExtensionProvider;

namespace Zaldaren.Document;

/// <summary>
/// A package file (a project's .story file, a theme file ...) opened as a tree of parts: the parts
/// related from the package (the main part and the document properties) and, through them, every
/// part they relate; media parts are kept in one list and referenced by relationships. The parts are
/// read when the package is opened and written back by Save. A derived package names its main part.
/// </summary>
public abstract class XPackage : XPartContainer, IPackage
{
    private readonly HashSet<string> reservedUris = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<IDataPart> dataParts = new();
    private readonly PackageErrors errors = new();
    private readonly FileAccess fileAccess;
    private bool disposed;
    private bool released;

    protected XPackage(string path, FileMode fileMode, FileAccess fileAccess)
    {
        FilePath = path;
        this.fileAccess = fileAccess;
        PersistedPackage = PackageShim.Open(path, fileMode, fileAccess,
            fileAccess == FileAccess.Read ? FileShare.Read : FileShare.None);
        if (fileMode != FileMode.Create && fileMode != FileMode.CreateNew)
        {
            Load();
        }
    }

    public IPersistedPackage PersistedPackage { get; private set; }

    public string FilePath { get; }

    public override IPackage Package => this;

    public override IPart Parent => null;

    public abstract IMainPart MainPart { get; }

    public abstract IMainPart AddMainPart();

    /// <summary>
    /// Packages of this program have no summary part.
    /// </summary>
    public IPart SummaryPart => null;

    public IPart AddSummaryPart() => throw new NotSupportedException();

    public IPackageProperties PackageProperties => PersistedPackage.PackageProperties;

    public IExtendedFileProperties FileProperties => PersistedPackage.FileProperties;

    public IPartExtensionProvider PartExtensionProvider { get; } = new PartExtensions();

    public IEnumerable<IDataPart> DataParts => dataParts.ToList();

    public IPackageErrors Errors => errors;

    /// <summary>
    /// Whether a main part of this content type is the one this package expects.
    /// </summary>
    protected abstract bool IsValidMainPartContentType(string contentType);

    /// <summary>
    /// The first part of the type related from the package; null when there is none.
    /// </summary>
    protected T GetSubPartOfType<T>() where T : class, IPart => PartDictionary.Values.OfType<T>().FirstOrDefault();

    /// <summary>
    /// The document-property parts related from the package itself.
    /// </summary>
    protected override IPart CreatePartCore(string relationshipType) => relationshipType switch
    {
        RelationshipTypes.Thumbnail => new ThumbnailPart(),
        RelationshipTypes.ExtendedFileProperties => new ExtendedFilePropertiesPart(),
        RelationshipTypes.FeatureManifest => new FeatureManifestPart(),
        _ => null
    };

    protected override void ThrowIfObjectDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }
    }

    public override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType) =>
        PersistedPackage.CreateRelationship(targetUri, targetMode, relationshipType);

    public override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode, string relationshipType, string id) =>
        PersistedPackage.CreateRelationship(targetUri, targetMode, relationshipType, id);

    public override void DeleteRelationship(string id) => PersistedPackage.DeleteRelationship(id);

    /// <summary>
    /// Reads the parts the package relates, and through them all the others; a main part of another
    /// content type than this package's is an error.
    /// </summary>
    private void Load()
    {
        var relationships = PersistedPackage.GetRelationships().Select(relationship => new RelationshipProperty
        {
            Id = relationship.Id,
            RelationshipType = relationship.RelationshipType,
            TargetMode = relationship.TargetMode,
            TargetUri = relationship.TargetUri
        }).ToList();
        LoadReferencedPartsAndRelationships(this, null, relationships, new Dictionary<Uri, IPart>());
        var mainPart = MainPart;
        if (mainPart != null && !IsValidMainPartContentType(mainPart.ContentType))
        {
            throw new XPackageException($"The package {FilePath} holds a main part of another kind ({mainPart.ContentType}).");
        }
    }

    /// <summary>
    /// Drops the parts read and reads them again from the file.
    /// </summary>
    public void Reload()
    {
        ThrowIfObjectDisposed();
        if (released)
        {
            PersistedPackage = PackageShim.Open(FilePath, FileMode.Open, fileAccess,
                fileAccess == FileAccess.Read ? FileShare.Read : FileShare.None);
            released = false;
        }
        PartDictionary.Clear();
        ReferenceRelationshipList.Clear();
        dataParts.Clear();
        reservedUris.Clear();
        Load();
    }

    /// <summary>
    /// Writes every part that the package reaches, then the file.
    /// </summary>
    public void Save()
    {
        ThrowIfObjectDisposed();
        var reachableParts = new Dictionary<IPart, bool>();
        FindAllReachableParts(reachableParts);
        foreach (var part in reachableParts.Keys)
        {
            part.Save();
        }
        PersistedPackage.Flush();
    }

    /// <summary>
    /// Gives up the file without writing what was not saved, until <see cref="Reload"/> reads it again.
    /// </summary>
    public void Release()
    {
        ThrowIfObjectDisposed();
        if (!released)
        {
            released = true;
            PersistedPackage.Close();
        }
    }

    public void Close()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        if (!released)
        {
            PersistedPackage.Close();
        }
    }

    public void Dispose() => Close();

    public override void FindAllReachableParts(IDictionary<IPart, bool> reachableParts)
    {
        foreach (var part in PartDictionary.Values)
        {
            if (!reachableParts.ContainsKey(part))
            {
                part.FindAllReachableParts(reachableParts);
            }
        }
    }

    /// <summary>
    /// The first free part name "targetPath/targetName[N]targetExt" under the parent part's folder:
    /// neither in the file nor reserved for a part being made.
    /// </summary>
    public Uri GetUniquePartUri(string contentType, Uri parentUri, string targetPath, string targetName, string targetExt)
    {
        ThrowIfObjectDisposed();
        var folder = string.IsNullOrEmpty(targetPath) || targetPath == "." ? string.Empty : targetPath.Trim('/') + "/";
        for (var number = 0; ; number++)
        {
            var name = number == 0 ? targetName : targetName + number;
            var partUri = PackUriHelper.ResolvePartUri(parentUri ?? new Uri("/", UriKind.Relative),
                new Uri(folder + name + targetExt, UriKind.Relative));
            if (!reservedUris.Contains(partUri.OriginalString) && !PersistedPackage.PartExists(partUri))
            {
                ReserveUri(contentType, partUri);
                return partUri;
            }
        }
    }

    public void ReserveUri(string contentType, Uri partUri) => reservedUris.Add(partUri.OriginalString);

    public IPackagePart CreatePackagePart(Uri partUri, string contentType) => PersistedPackage.CreatePart(partUri, contentType);

    public IPackagePart PreparePackagePartForWrite(IPackagePart packagePart, Stream content) => packagePart;

    public IDataPart AddDataPartToList(IDataPart dataPart)
    {
        dataParts.Add(dataPart);
        return dataPart;
    }

    public IDataPart FindDataPart(Uri partUri) =>
        dataParts.FirstOrDefault(dataPart => string.Equals(dataPart.Uri.OriginalString, partUri.OriginalString, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The media part made for the target name: its file name with or without the extension.
    /// </summary>
    public IMediaDataPart GetMediaDataPart(string targetName) =>
        dataParts.OfType<IMediaDataPart>().FirstOrDefault(dataPart =>
        {
            var fileName = Path.GetFileName(dataPart.Uri.OriginalString);
            return string.Equals(fileName, targetName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(fileName), targetName, StringComparison.OrdinalIgnoreCase);
        });

    public bool DeletePart(IDataPart dataPart)
    {
        ThrowIfObjectDisposed();
        if (!dataParts.Remove(dataPart))
        {
            return false;
        }
        dataPart.Destroy();
        return true;
    }

    /// <summary>
    /// Deletes the media parts that no part the package reaches refers to.
    /// </summary>
    public void RemoveOrphanedDataParts()
    {
        var reachableParts = new Dictionary<IPart, bool>();
        FindAllReachableParts(reachableParts);
        var referenced = new HashSet<IDataPart>(reachableParts.Keys
            .SelectMany(part => part.DataPartReferenceRelationships)
            .Concat(DataPartReferenceRelationships)
            .Select(reference => reference.DataPart));
        foreach (var dataPart in dataParts.Where(dataPart => !referenced.Contains(dataPart)).ToList())
        {
            DeletePart(dataPart);
        }
    }

    /// <summary>
    /// The file extension used for each content type; a type not listed takes the part's own.
    /// </summary>
    private sealed class PartExtensions : Dictionary<string, string>, IPartExtensionProvider
    {
        public PartExtensions()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public void MakeSurePartExtensionExist(string contentType, string partExtension)
        {
            if (!ContainsKey(contentType))
            {
                this[contentType] = partExtension;
            }
        }
    }

    /// <summary>
    /// The media parts that could not be read and the assets missing from the package.
    /// </summary>
    private sealed class PackageErrors : IPackageErrors
    {
        private readonly List<object> missingAssets = new();

        public bool HasErrors => DataParts.Count > 0 || missingAssets.Count > 0;

        public IList<IDataPart> DataParts { get; } = new List<IDataPart>();

        public void AddDataPart(IDataPart dataPart, Exception e) => DataParts.Add(dataPart);

        public void AddMissingAsset(object asset) => missingAssets.Add(asset);
    }
}
