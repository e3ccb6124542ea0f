using System;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Configuration;

namespace Zaldaren.Package;

/// <summary>
/// Writes the model to a IContainerWriter instance, this is the output format agnostic interface
/// </summary>
public interface IModelWriter : IDisposable
{
    /// <summary>
    /// This is the 'type' of container that will get written to
    /// </summary>
    XContainer XContainer { get; }

    /// <summary>
    /// Reads the existing package, if any
    /// </summary>
    /// <returns></returns>
    Stream Read();

    /// <summary>
    /// Writes the model object to the Stream
    /// </summary>
    /// <returns></returns>
    Stream Write();

    /// <summary>
    /// Returns whether the given feature's experiment may run against this output; see
    /// CanAddUnknownContent for why runs can be limited.
    /// </summary>
    bool CanRunExperiment(IFeature feature);

    /// <summary>
    /// If unknown content can be added to the output
    /// </summary>
    /// <remarks>
    /// If unknown content is part of the package, the output cannot be
    /// audited and the experiments that can be ran are limited and
    /// generally as a result of this content, they can be skipped
    /// </remarks>
    bool CanAddUnknownContent { get; }

    /// <summary>
    /// Gets the context containing various state information about the Write operation
    /// </summary>
    IModelWriterContext Context { get; }

    /// <summary>
    /// Checks whether a part with this id has already been written, so callers can avoid adding a
    /// duplicate.
    /// </summary>
    bool PartExists(string partId);

    /// <summary>
    /// Adds an xobject to the destination (via its current Package, slide, master, layout, etc...)
    /// </summary>
    /// <param name="content"></param>
    void Add(XObject content);

    /// <summary>
    /// Adds a slide part under the given id and returns a writer scoped to it; later Add calls on
    /// that writer land in the new part.
    /// </summary>
    IModelWriter AddNewSlidePart(string partId);

    IModelWriter AddNewSlideMasterPart(string partId);

    IModelWriter AddNewSlideLayoutPart(string partId);

    IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName);

    /// <summary>
    /// Returns the relationship id to place in content that points at the named media.
    /// </summary>
    string AddMediaReference(string targetName);

    string AddMediaReference(Guid mediaId);

    /// <summary>
    /// The Try form of AddMediaReference by id.
    /// </summary>
    string TryAddMediaReference(Guid mediaId);

    string AddDataPartReference<T>(string targetName) where T : IDataPartReferenceRelationship;

    /// <summary>
    /// The name is recorded as written; see IModelWriterContext.ContainsWrittenFeature.
    /// </summary>
    void AddFeatureReference(string manifestFeatureName);
}
