using System;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Document;

/// <summary>
/// A writer with no package behind it, for XML kept in memory (clipboard data, undo data, copies):
/// the elements go to its own document, new parts are writers of their own, and media are named
/// by their reference keys instead of package relationships.
/// </summary>
public sealed class EmptyWriter : IXWriter
{
    private readonly XDocument document = new();
    private readonly EmptyStreamingContext context;

    public EmptyWriter(bool ignoreDesignMetaData = true, bool isUndoData = false)
    {
        IgnoreDesignMetaData = ignoreDesignMetaData;
        IsUndoData = isUndoData;
        context = new EmptyStreamingContext(ignoreDesignMetaData, isUndoData);
    }

    public bool IgnoreDesignMetaData { get; }

    public bool IsUndoData { get; }

    public XContainer XContainer => document;

    public IModelWriterContext Context => context;

    public ILanguage Language => null;

    public bool CanAddUnknownContent => true;

    public Stream Read() => new MemoryStream();

    public Stream Write() => new MemoryStream();

    public bool CanRunExperiment(IFeature feature) => false;

    public bool PartExists(string partId) => false;

    public void Add(XObject content) => document.Add(content);

    public IXWriter AddNewPart<T>(string partId) where T : IPart, IFixedContentTypePart => CreateChild();

    public IModelWriter AddNewSlidePart(string partId) => CreateChild();

    public IModelWriter AddNewSlideMasterPart(string partId) => CreateChild();

    public IModelWriter AddNewSlideLayoutPart(string partId) => CreateChild();

    public IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName) => null;

    public string AddMediaReference(string targetName) => targetName;

    public string AddMediaReference(Guid mediaId) => mediaId == Guid.Empty ? string.Empty : mediaId.MediaReferenceKey();

    public string TryAddMediaReference(Guid mediaId) => AddMediaReference(mediaId);

    public string AddDataPartReference<T>(string targetName) where T : IDataPartReferenceRelationship => targetName;

    public void AddFeatureReference(string manifestFeatureName)
    {
    }

    private EmptyWriter CreateChild() => new(IgnoreDesignMetaData, IsUndoData);

    public void Dispose() => context.Dispose();
}
