using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording base model
/// </summary>
[ChildElementInfo(typeof(RecordingEventDataModel))]
[ChildElementInfo(typeof(RecordingMovieModel))]
[ChildElementInfo(typeof(RecordingRectangleModel))]
[ChildElementInfo(typeof(RecordingAudioFilesModel))]
[ChildElementInfo(typeof(RecordingBackgroundColorListModel))]
[ChildElementInfo(typeof(RecordingEmbedRefModel))]
[ChildElementInfo(typeof(RecordingBaseThumbnailModel))]
public abstract class RecordingBaseModel : CollectionItemModel
{
    /// <summary>
    /// A thumbnail is kept in memory and when copying, but left out when writing to a file;
    /// ReadXElement rebuilds it from the media part.
    /// </summary>
    protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
    {
        // Every other child type follows the base rule.
        if (childElement is RecordingBaseThumbnailModel)
        {
            return !writer.IsWritingToFile();
        }

        return base.CanAddChildContent(childElement, writer);
    }

    /// <summary>
    /// Recording guid.
    /// </summary>
    /// <value>The recording guid.</value>
    [Schema("recG")]
    public GuidValue RecordingGuid { get; set; } = System.Guid.NewGuid();

    /// <summary>
    /// Gets or sets the name of the application.
    /// </summary>
    /// <value>The name of the application.</value>
    [Schema("appName")]
    public StringValue ApplicationName { get; set; } = string.Empty;


    /// <summary>
    /// Gets or sets the start frame.
    /// </summary>
    /// <value>The start frame.</value>
    [Schema("startFrame")]
    public Int32Value StartFrame { get; set; }

    /// <summary>
    /// Gets or sets the end frame.
    /// </summary>
    /// <value>The end frame.</value>
    [Schema("endFrame")]
    public Int32Value EndFrame { get; set; }

    /// <summary>
    /// Gets or sets the name of the <see cref="RecordingModel"/>.
    /// </summary>
    /// <value>The name.</value>
    [Schema("name")]
    public StringValue Name { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="RecordingEmbedRefModel"/>.
    /// </summary>
    /// <value>The embed reference.</value>
    [NotRequired]
    public RecordingEmbedRefModel EmbedRef
    {
        get => FindElement<RecordingEmbedRefModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the events.
    /// </summary>
    /// <value>The events.</value>
    public RecordingEventDataModel Events
    {
        get => GetElement<RecordingEventDataModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the rectangle.
    /// </summary>
    /// <value>The rectangle.</value>
    public RecordingRectangleModel Rectangle
    {
        get => GetElement<RecordingRectangleModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the audio files.
    /// </summary>
    /// <value>The audio files.</value>
    public RecordingAudioFilesModel AudioFiles
    {
        get => GetElement<RecordingAudioFilesModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the background list.
    /// </summary>
    /// <value>The background list.</value>
    public RecordingBackgroundColorListModel Backgrounds
    {
        get => GetElement<RecordingBackgroundColorListModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the movie metadata about the recording.
    /// </summary>
    /// <value>The movie.</value>
    public RecordingMovieModel Movie
    {
        get => GetElement<RecordingMovieModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the recording <see cref="RecordingBaseThumbnailModel"/>.
    /// </summary>
    /// <value>The thumbnail.</value>
    [NotRequired]
    public RecordingBaseThumbnailModel Thumbnail
    {
        get => FindElement<RecordingBaseThumbnailModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Name of the media part holding the thumbnail, built from the recording GUID: "R", its
    /// UniqueKey, then ".jpg".
    /// </summary>
    public string ThumbnailTargetName
    {
        get
        {
            return "R" + RecordingGuid.Value.UniqueKey() + ".jpg";
        }
    }

    /// <summary>
    /// The base read must run first so EmbedRef and RecordingGuid are set before the thumbnail part
    /// is looked up by name.
    /// </summary>
    protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
    {
        base.ReadXElement(element, context);
        // Only a recording with a non-empty embed reference loads a thumbnail; without a context
        // or a matching part, Thumbnail stays unset.
        if (!string.IsNullOrEmpty(EmbedRef?.Text))
        {
            var thumbnailPart = context?.GetMediaDataPart(ThumbnailTargetName);

            if (thumbnailPart != null)
            {
                Thumbnail = new RecordingBaseThumbnailModel { Image = thumbnailPart.GetImage() };
            }
        }
    }

    /// <summary>
    /// Abstract base; the protected constructors only serve derived recordings.
    /// </summary>
    protected RecordingBaseModel()
    {
    }

    protected RecordingBaseModel(XElement element) : base(element)
    {
    }
}
