using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

using System;
using System.Collections.Generic;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Base for plain, vector and media assets; it holds library metadata, a user state size and
/// checksums.
/// </summary>
[Schema(name: "media")]
[ChildElementInfo(elementType: typeof(AssetMd5ChecksumModel))]
[ChildElementInfo(elementType: typeof(AssetUserStateModel))]
public class AssetModel : BaseAssetModel
{
    /// <summary>
    /// Gets or sets the user state of the asset.
    /// </summary>
    public AssetUserStateModel UserState
    {
        // GetElement is used here rather than FindElement, so the user state is a required child,
        // unlike optional ones.
        get => this.GetElement<AssetUserStateModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the MD5 checksum of the asset.
    /// </summary>
    public AssetMd5ChecksumModel Md5Checksum
    {
        // Required child; the stream and source checksums inside it are optional.
        get => this.GetElement<AssetMd5ChecksumModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the original file name of the asset.
    /// </summary>
    [Schema(name: "origFile")]
    public StringValue OriginalFileName { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the source path of the asset.
    /// </summary>
    [Schema(name: "source")]
    public StringValue Source { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the use count of the asset.
    /// </summary>
    [Schema(name: "useCnt")]
    public Int32Value UseCount { get; set; } = 0;

    /// <summary>
    /// Gets or sets the size of the asset.
    /// </summary>
    [Schema(name: "bytes")]
    public Int64Value Size { get; set; } = 0;

    /// <summary>
    /// Gets or sets the modification date of the asset.
    /// </summary>
    [Schema(name: "modDT")]
    public DateTimeValue DateModified { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Gets or sets the date the asset was added.
    /// </summary>
    [Schema(name: "addDT")]
    public DateTimeValue DateAdded { get; set; } = DateTime.Now;

    /// <summary>
    /// Gets or sets the date the asset was edited.
    /// </summary>
    [Schema(name: "editDT")]
    public DateTimeValue DateEdited { get; set; } = (DateTime?)null;

    /// <summary>
    /// Gets or sets the import date of the asset.
    /// </summary>
    [Schema(name: "importDT")]
    public DateTimeValue DateImported { get; set; } = (DateTime?)null;

    /// <summary>
    /// Gets or sets the alt text of the asset.
    /// </summary>
    [Schema(name: "altText")]
    public StringValue AltText { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the media description of the asset.
    /// </summary>
    [Schema(name: "mediaDescription")]
    public StringValue MediaDescription { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the note of the asset.
    /// </summary>
    [Schema(name: "note")]
    public StringValue Note { get; set; } = String.Empty;

    /// <summary>
    /// An asset counts as referenced only once it has an import date, so assets that were never
    /// imported are left out.
    /// </summary>
    internal override void AddMediaReferences(ISet<Guid> mediaReferences)
    {
        // Base references go first so that derived types add to the same set; duplicates collapse
        // because it is a set.
        base.AddMediaReferences(mediaReferences);
        if (this.DateImported.HasValue) mediaReferences.Add(this.Guid);
    }

    /// <summary>
    /// Records which media library features this asset uses, so the manifest can list them.
    /// </summary>
    internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
    {
        base.AddManifestFeatureNames(modelWriterParticipant);

        // Any imported asset needs the media library feature.
        if (this.DateImported.HasValue)
            modelWriterParticipant.AddManifestFeature(new[] { "MediaLibrary" });

        // Alt text made only of whitespace does not count as accessibility content.
        if (!String.IsNullOrWhiteSpace(this.AltText))
            modelWriterParticipant.AddManifestFeature(new[] { "MediaLibraryAccessibility" });

        // Notes made only of whitespace do not mark the notes feature.
        if (!String.IsNullOrWhiteSpace(this.Note))
            modelWriterParticipant.AddManifestFeature(new[] { "MediaLibraryAssetNotes" });
    }

    /// <summary>
    /// The clone type is AssetModel, so derived assets override this method to keep their own type.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetModel>(deep);
}
