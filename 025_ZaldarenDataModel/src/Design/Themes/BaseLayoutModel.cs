using System;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Themes;

/// <summary>
/// Base for layouts. It adds layer behavior and identifiers used when the layout is stored as its
/// own part.
/// </summary>
public abstract class BaseLayoutModel : SlideModel
{
    /// <summary>
    /// Gets or sets the internal global GUID of the media
    /// This indicates the GUID within a storyline file.
    /// </summary>
    [Schema("internalG")]
    public GuidValue InternalGuid { get; set; } = System.Guid.NewGuid();
        
    /// <summary>
    /// Gets or sets the copy GUID of the media
    /// This indicates the GUID within a storyline file after a copy/paste has occured.
    /// </summary>
    [Schema("copyG")]
    [NotRequired]
    public GuidValue CopyGuid { get; set; } = System.Guid.NewGuid();
        
    /// <summary>
    /// Gets or sets the copy version GUID of the media
    /// This indicates the GUID within a storyline file after a copy/paste has occured.
    /// </summary>
    [Schema("copyVersionG")]
    [NotRequired]
    public GuidValue CopyVersionGuid { get; set; } = System.Guid.NewGuid();
        
    /// <summary>
    /// Gets or sets the use count of the media
    /// This indicates how often this has been inserted in a story.
    /// </summary>
    [Schema("useCnt")]
    public Int32Value UseCount { get; set; } = 0;

    /// <summary>
    /// The behavior flags below default to null, meaning unset, rather than false.
    /// </summary>
    [Schema("modal")]
    public BooleanValue IsModal { get; set; } = default(bool?);

    [Schema("pause")]
    public BooleanValue PauseMainTimeline { get; set; } = default(bool?);

    [Schema("stop")]
    public BooleanValue StopOtherSlideLayers { get; set; } = default(bool?);

    [Schema("hideEnd")]
    [NotRequired]
    public BooleanValue HideAtEndOfTimeline { get; set; } = default(bool?);

    [Schema("seekMode")]
    public EnumValue<SeekMode> SeekMode { get; set; } = default(SeekMode?);

    [Schema("presentAs")]
    public EnumValue<SlideLayerPresentAs> PresentAs { get; set; } = default(SlideLayerPresentAs?);

    [Schema("labeledBy")]
    [NotRequired]
    public GuidValue LabeledBy { get; set; } = default(Guid?);

    [Schema("describedBy")]
    [NotRequired]
    public GuidValue DescribedBy { get; set; } = default(Guid?);

    /// <summary>
    /// Thumbnails are never written for layouts.
    /// </summary>
    protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer) => childElement switch
    {
        SlideThumbnailModel => false,
        _ => base.CanAddChildContent(childElement, writer)
    };

    /// <summary>
    /// The part id is derived from InternalGuid, so changing InternalGuid changes where the layout
    /// is stored.
    /// </summary>
    protected override string? CreatePartId()
    {
        return Extensions.MediaReferenceKey(InternalGuid.Value);
    }
}
