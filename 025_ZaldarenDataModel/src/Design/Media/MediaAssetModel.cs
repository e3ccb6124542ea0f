/*
 * Shared base of the audio and video assets; it adds an optional closed-captions asset GUID and
 * feeds it into the media-reference set and the manifest feature list.
 */
namespace Zaldaren.DataModel.Design.Media;

using System;
using System.Collections.Generic;
using Zaldaren.DataModel.SimpleTypes;

public abstract class MediaAssetModel : AssetModel
{
    /// <summary>
    /// Gets or sets the GUID of the closed captions asset.
    /// </summary>
    [Schema(name: "ClosedCaptionsAssetGuid")]
    [NotRequired]
    public GuidValue ClosedCaptionsAssetGuid { get; set; } = System.Guid.Empty;

    internal override void AddMediaReferences(ISet<Guid> mediaReferences)
    {
        base.AddMediaReferences(mediaReferences);
        mediaReferences.Add(this.ClosedCaptionsAssetGuid);
    }

    internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
    {
        base.AddManifestFeatureNames(modelWriterParticipant);

        // Requests the same accessibility feature that AssetModel requests for non-blank alt text,
        // so one asset may add it twice.
        if (this.ClosedCaptionsAssetGuid != System.Guid.Empty)
            modelWriterParticipant.AddManifestFeature(new[] { "MediaLibraryAccessibility" });
    }
}
