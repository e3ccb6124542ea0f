using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Document;
using Zaldaren.Document.Parts;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Document;

/// <summary>
/// The reading and writing context of a project package (.story): parts are looked up from the part
/// container on top of the stack (the main part when none is pushed), media from the package, the
/// features written are collected for the feature manifest, and the features of the saved manifest
/// answer ContainsSavedFeature. Deserialized is raised once, when the context is disposed.
/// </summary>
public sealed class XStreamingContext : IXStreamingContext
{
    private readonly IPackage package;
    private readonly XContextState state;
    private readonly IFileVersionEnforcer? fileVersionEnforcer;
    private readonly Stack<IPartContainer> containers = new();
    private readonly HashSet<string> referencedFeatures = new(StringComparer.OrdinalIgnoreCase);
    private HashSet<string>? savedFeatures;
    private bool disposed;

    public XStreamingContext(IPackage package, XContextState state, IFileVersionEnforcer? fileVersionEnforcer = null)
    {
        this.package = package ?? throw new ArgumentNullException(nameof(package));
        this.state = state;
        this.fileVersionEnforcer = fileVersionEnforcer;
        Version = System.Version.TryParse(package.PackageProperties?.Version, out var version)
            ? version
            : new EnvironmentOperations().FileVersion;
    }

    public event EventHandler? Deserialized;

    /// <summary>
    /// The version written in the package's properties; this program's file version when there is none.
    /// </summary>
    public Version Version { get; }

    public IFileVersionEnforcer? FileVersionEnforcer => fileVersionEnforcer;

    public IPackage Package => package;

    public ModelWriterContextState State => (ModelWriterContextState)(int)state;

    public object Context => this;

    public bool UseLegacyDeserializer => false;

    public IClassFactory ClassFactory => Instances.ClassFactory;

    /// <summary>
    /// The features that were written through this context.
    /// </summary>
    public IEnumerable<string> ReferencedFeatures => referencedFeatures.ToList();

    private IPartContainer Current => containers.Count > 0 ? containers.Peek() : package.MainPart;

    /// <summary>
    /// The name, description and fixable flag of each feature in the package's feature manifest;
    /// empty when the package has none.
    /// </summary>
    public static IEnumerable<(string Name, string Description, bool Fixable)> GetFeatureManifest(IPackage package)
    {
        var part = package?.GetPartsOfType<FeatureManifestPart>().FirstOrDefault();
        return part == null
            ? Enumerable.Empty<(string Name, string Description, bool Fixable)>()
            : part.Document.GetElementNamesAndDescriptions().ToList();
    }

    public void Push(IPartContainer container) => containers.Push(container);

    public IPartContainer Pop() => containers.Count > 0 ? containers.Pop() : null;

    public IPart GetPartById(string partId) => Current?.GetPartById(partId);

    public IMediaDataPart GetMediaDataPart(string targetName) => package.GetMediaDataPart(targetName);

    public bool MediaDataPartExists(string targetName) => package.GetMediaDataPart(targetName) != null;

    public IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName) =>
        (Current as IPart ?? package.MainPart).AddMediaDataPart(partType, targetName);

    /// <summary>
    /// Relates the part to the media of the target name and returns the relationship id; throws when
    /// the package holds no such media.
    /// </summary>
    public string AddMediaReference(IPart part, string targetName)
    {
        var mediaDataPart = package.GetMediaDataPart(targetName)
            ?? throw new XPackageException($"The package holds no media named {targetName}.");
        return part.AddMediaReferenceRelationship(mediaDataPart).Id;
    }

    /// <summary>
    /// As AddMediaReference, but an empty string when the package holds no such media.
    /// </summary>
    public string TryAddMediaReference(IPart part, string targetName)
    {
        var mediaDataPart = package.GetMediaDataPart(targetName);
        return mediaDataPart == null ? string.Empty : part.AddMediaReferenceRelationship(mediaDataPart).Id;
    }

    public string AddDataPartReference<T>(IPart part, string targetName) where T : IDataPartReferenceRelationship
    {
        var dataPart = package.GetMediaDataPart(targetName)
            ?? throw new XPackageException($"The package holds no data part named {targetName}.");
        return part.AddDataPartReferenceRelationship<T>(dataPart).Id;
    }

    public void AddFeatureReference(string manifestFeatureName) => referencedFeatures.Add(manifestFeatureName);

    public bool ContainsWrittenFeature(string manifestFeatureName) => referencedFeatures.Contains(manifestFeatureName);

    public bool ContainsWrittenFeature(IManifestFeature manifestFeature) => ContainsWrittenFeature(manifestFeature.FeatureName);

    public bool ContainsSavedFeature(IManifestFeature manifestFeature)
    {
        savedFeatures ??= new HashSet<string>(GetFeatureManifest(package).Select(feature => feature.Name), StringComparer.OrdinalIgnoreCase);
        return savedFeatures.Contains(manifestFeature.FeatureName);
    }

    public object Save() => containers.ToArray();

    public IXContext Restore(object state)
    {
        containers.Clear();
        if (state is IPartContainer[] saved)
        {
            for (var i = saved.Length - 1; i >= 0; i--)
            {
                containers.Push(saved[i]);
            }
        }
        return this;
    }

    public T Create<T>(XElement xelement) where T : class => ClassFactory?.CreateInstance(xelement, this) as T;

    public ITriggerBase CreateTrigger(XElement xelement) => ClassFactory.CreateTrigger(xelement, this);

    public IShapeRenderer CreateShapeRenderer(XElement xelement) => ClassFactory.CreateShapeRenderer(xelement, this);

    public IScene CreateScene(XElement xelement) => ClassFactory.CreateScene(xelement, this);

    public IScenes CreateScenes(XElement xelement) => ClassFactory.CreateScenes(xelement, this);

    public IVariable CreateVariable(XElement xelement) => ClassFactory.CreateVariable(xelement, this);

    public IVariables CreateVariables(XElement xelement) => ClassFactory.CreateVariables(xelement, this);

    public ITableOfContents CreateTableOfContents(XElement xelement) => ClassFactory.CreateTableOfContents(xelement, this);

    public ISlide CreateSlide(XElement xelement) => ClassFactory.CreateSlide(xelement, this);

    public IShape CreateShape(XElement xelement) => ClassFactory.CreateShape(xelement, this);

    public IXSerializable CreatePropertyBagItem(XElement xelement) => ClassFactory.CreatePropertyBagItem(xelement, this);

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        Deserialized?.Invoke(this, EventArgs.Empty);
    }
}
