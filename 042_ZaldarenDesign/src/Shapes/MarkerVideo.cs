/*
 * Provides the video content of a marker shape, shown in the marker's media area and left off the
 * timeline. An Initialize overload links it to a marker, from a local video asset or from an
 * online video with embed code. Pasting attaches it to the focused marker, and from then on its
 * slide, shapes, bounds, display name and navigation come from that marker. Asset changes and
 * invalidation are pushed back to the marker.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes;

[Serializable]
public sealed class MarkerVideo : Controls.Video, IMarkerVideo, IAssetReferenceDataSource
{
    /// <summary>
    /// Element name returned by XName for this shape's XML form.
    /// </summary>
    public const string LocalName = "markerVid";

    protected override XName XName => LocalName;

    public IMarkerShape Marker { get; set; }

    public override bool SupportsStates => false;

    public override bool SupportsVideoDisplayOptions => false;

    public override bool DisplayAnimationsButton => false;

    protected override Type LayerType => typeof(MarkerVideoLayer);

    public override bool ShowInTimeline
    {
        get => false;
        set => base.ShowInTimeline = value;
    }

    protected override bool UsesTimeline => false;

    public override bool CanChangeZOrder => false;

    public override bool CanSize => false;

    ISlideBase IAssetReferenceDataSource.Slide => Marker?.Slide;

    /// <summary>
    /// A non-null new asset is copied onto the marker, which must already be set.
    /// </summary>
    protected override void OnAssetChanged(EventArgs e)
    {
        base.OnAssetChanged(e);

        if (Asset != null)
        {
            Marker.UpdateMediaAsset(Asset);
        }
    }

    /// <summary>
    /// The video is attached only when the focused shape is a marker. The marker's media asset is
    /// looked up on the target slide by AssetGuid, and the video and marker are then linked both
    /// ways. With any other focused shape nothing happens.
    /// </summary>
    public override void Paste(ShapePasteEventArgs e)
    {
        if (e.FocusedShape is IMarkerShape focusedShape)
        {
            focusedShape.MediaAsset = e.Slide.Assets.FindAsset(AssetGuid);
            Marker = focusedShape;
            focusedShape.Video = this;
        }
    }

    protected override ISlideBase GetSlideCore()
    {
        return Marker?.Slide;
    }


    /// <summary>
    /// Unlike the text box, this does not check for a root slide. A live marker always has its
    /// media area invalidated and is marked dirty.
    /// </summary>
    protected override void OnInvalidated(EventArgs e)
    {
        base.OnInvalidated(e);

        var marker = Marker;

        if (marker != null && !marker.IsDisposed)
        {
            Marker.Invalidate(Marker.MediaBounds, DirtyReason.NonVisual);
            Marker.MakeDirty(true, DirtyReason.NonVisual);
        }
    }


    public override string DisplayName => Marker == null ? base.DisplayName : Marker.DisplayName;

    /// <summary>
    /// Navigating to the asset consumer shows the owning marker rather than the video.
    /// </summary>
    void IAssetConsumer.Navigate()
    {
        if (Marker != null)
        {
            ProjectNavigator.ShowShape(Marker, true);
        }
    }


    public override IShapeCollection Shapes
    {
        get => Marker?.Shapes;
        set => base.Shapes = value;
    }


    protected internal override RectangleF GetBoundsCore(BoundsArgs e)
    {
        // MediaBounds is taken from the marker when one is set, and with no marker the base bounds
        // are used.
        return Marker?.MediaBounds ?? base.GetBoundsCore(e);
    }

    /// <summary>
    /// Ignoring the Added reason keeps a newly added video from taking the selection away from its
    /// marker.
    /// </summary>
    public override void SelectOnly(ulong reason)
    {
        if (reason != ShapeSelectionReason.Added)
        {
            base.SelectOnly(reason);
        }
    }

    internal void Initialize(IMarkerShape marker)
    {
        // The marker is checked before the base class initializes, so a null marker leaves the
        // video untouched.
        if (marker == null)
        {
            throw new ArgumentNullException(nameof(marker));
        }

        this.Initialize();

        Marker = marker;
    }
    

    public void Initialize(IMarkerShape marker, IVideoAsset asset)
    {
        // The marker is linked before the asset is checked, so a null asset throws after Marker
        // has already been set.
        Initialize(marker);
        Asset = asset ?? throw new ArgumentNullException(nameof(asset));
        var filename = asset.WorkingFilename;
        // Loads the asset's working file in in-slide mode. The display mode is then set again and
        // the source is marked as local.
        Initialize(filename, VideoDisplayMode.InSlide, false);
        
        
        VideoDisplayMode = VideoDisplayMode.InSlide;
        VideoSourceType = VideoSourceType.Local;
    }

    internal void Initialize(IMarkerShape marker, IOnlineVideo onlineVideo, string embedCode)
    {
        // The online video is checked before anything is initialized. EmbedCode is set before the
        // online initialization runs, which is passed true where the local path passes false.
        if (onlineVideo == null)
        {
            throw new ArgumentNullException(nameof(onlineVideo));
        }

        Initialize(marker);

        EmbedCode = embedCode;
        Initialize(onlineVideo, VideoDisplayMode.InSlide, true);
        VideoDisplayMode = VideoDisplayMode.InSlide;
    }

    public MarkerVideo()
    {

    }

    public MarkerVideo(MarkerVideo other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MarkerVideo(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private MarkerVideo(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Passes null for the layers and this shape as the owner, so LayerType must have a constructor
    /// taking those two arguments.
    /// </summary>
    protected override ShapeLayer CreateLayerInstance()
    {
        return (ShapeLayer)Activator.CreateInstance(LayerType, null, this);
    }


}
