/*
 * Collects XML for one package part in an in-memory XDocument and assigns it to that part on
 * disposal, but only when a root element was added. Child writers for slides, masters, layouts and
 * document-property parts are created under a lock on the shared package. A part with the same id
 * is reused after its relationships are cleared. Media, data-part and feature references are
 * passed to the shared streaming context along with this writer's part.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Document.Parts;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Document;

public class XWriter : DisposableBase, IXWriter
{
    private readonly IPackage package;
    private readonly IAssets assets;
    private readonly XDocument xdocument;

    public IPart Part { get; }

    public XContainer XContainer => xdocument;

    public IXStreamingContext Context { get; }

    public ILanguage Language { get; }

    IModelWriterContext IModelWriter.Context => Context;

    /// <summary>
    /// Content goes only into the in-memory document; the part sees it only after Save runs on
    /// disposal.
    /// </summary>
    public void Add(XObject content) => XContainer.Add(content);

    public IXWriter AddNewPart<T>(string partId) where T : IPart, IFixedContentTypePart
    {
        lock (package)
        {
            var existingPart = Part.GetPartById(partId);
            // A part with this id is reused instead of added twice, and its old relationships are
            // removed before the new writer fills it.
            if (existingPart != null)
            {
                existingPart.DeleteAllRelationships();
            }
            return new XWriter(package, existingPart ?? Part.AddNewPart<T>(partId), Context, assets, Language);
        }
    }

    public IModelWriter AddNewSlidePart(string partId) =>
        AddNewPart<SlidePart>(partId);

    public IModelWriter AddNewSlideMasterPart(string partId) =>
        AddNewPart<SlideMasterPart>(partId);

    public IModelWriter AddNewSlideLayoutPart(string partId) =>
        AddNewPart<SlideLayoutPart>(partId);

    public bool PartExists(string partId)
    {
        lock (package)
        {
            return Part.GetPartById(partId) != null;
        }
    }

    /// <summary>
    /// Both conditions must hold: the feature is available and the context is in the File state.
    /// </summary>
    public bool CanRunExperiment(IFeature feature) =>
        feature.IsAvailable() && Context.State == ModelWriterContextState.File;

    public bool CanAddUnknownContent => true;

    public XWriter AddNewDocPropsPart<T>(string partId, string contentType) where T : IPart
    {
        lock (package)
        {
            // Unlike AddNewPart, this looks up and adds the part at package level rather than
            // under this writer's part, and passes an explicit content type.
            var existingPart = package.GetPartById(partId);
            if (existingPart != null)
            {
                existingPart.DeleteAllRelationships();
            }
            return new XWriter(package, existingPart ?? package.AddNewPart<T>(contentType, partId), Context, assets, Language);
        }
    }

    public XWriter(IPackage package, IPart part, IXStreamingContext context, IAssets assets, ILanguage? language = null)
    {
        this.package = package;
        this.assets  = assets;
        Part         = part;
        Context      = context;
        Language     = language;
        xdocument    = new();
    }

    public Stream Read()  => Part.Read();

    public Stream Write() => Part.Write();

    public string AddMediaReference(string targetName) =>
        Context.AddMediaReference(Part, targetName);
    public string TryAddMediaReference(string targetName) =>
        Context.TryAddMediaReference(Part, targetName);

    public string AddDataPartReference<T>(string targetName) where T : IDataPartReferenceRelationship =>
        Context.AddDataPartReference<T>(Part, targetName);

    public string AddMediaReference(Guid mediaId)
    {
        // Guid.Empty returns an empty string. With no assets the id is not checked, and an id not
        // found among assets also returns an empty string.
        if (mediaId != Guid.Empty && (assets == null || assets.FindAsset(mediaId) != null))
        {
            return AddMediaReference(DataModelExtensions.MediaReferenceKey(mediaId));
        }
        return string.Empty;
    }

    public string TryAddMediaReference(Guid mediaId)
    {
        // Only the empty id is rejected here; assets are not checked.
        if (mediaId != Guid.Empty)
        {
            return TryAddMediaReference(DataModelExtensions.MediaReferenceKey(mediaId));
        }
        return string.Empty;
    }

    public void AddFeatureReference(string manifestFeatureName)
    {
        Context.AddFeatureReference(manifestFeatureName);
    }

    public IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName)
    {
        return Context.AddMediaDataPart(partType, targetName);
    }

    private void Save()
    {
        // A document with no root leaves the part's existing document unchanged.
        if (xdocument.Root != null)
        {
            Part.Document = xdocument;
        }
    }
    
    protected override void DisposeManagedResources()
    {
        // Content reaches the part only at this point.
        Save();
    }

    protected override void DisposeUnmanagedResources()
    {
    }
    
}
