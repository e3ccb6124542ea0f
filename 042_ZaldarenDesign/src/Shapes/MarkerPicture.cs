/*
 * Picture shape tied to a marker shape and mirroring that marker's media asset. A non-null asset
 * change is pushed into the marker, while the slide, shapes, bounds, display name and navigation
 * all come from the marker. The picture opts out of the timeline, states, z-order changes,
 * resizing and the animations button. Copies and clone deserialization assign a fresh Guid.
 * Pasting onto a focused marker reattaches the picture to that marker.
 */
#region Imports

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Picture that will be used with the <see cref="MarkerPanel"/>. This picture is also the 
/// wrapper for the <see cref="MarkerShape.MediaAsset"/> property on the <see cref="MarkerShape"/>.
/// </summary>
[Serializable]
public sealed class MarkerPicture :
    Picture,
    IMarkerPicture,
    IAssetReferenceDataSource
{
    /// <summary>
    /// Used as the XML element name through XName.
    /// </summary>
    public const string LocalName = "markerPic";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public IMarkerShape Marker { get; set; }

    /// <inheritdoc />
    protected override Type LayerType => typeof (MarkerPictureLayer);

    /// <inheritdoc />
    ISlideBase IAssetReferenceDataSource.Slide => Marker?.Slide;

    /// <inheritdoc />
    protected override void OnAssetChanged(EventArgs e)
    {
        base.OnAssetChanged(e);

        // Only a non-null asset reaches the marker, so clearing the picture's asset leaves the
        // marker's media asset as it was.
        if (Asset != null)
        {
            Marker.UpdateMediaAsset(Asset);
        }
    }

    /// <inheritdoc />
    public override bool DisplayAnimationsButton => false;

    /// <inheritdoc />
    public override string DisplayName =>
        Marker == null ?
        base.DisplayName :
        Marker.DisplayName;

    /// <inheritdoc />
    public override void SelectOnly(ulong reason)
    {
        // A selection made because the picture was added is ignored, so adding it does not select
        // it alone. Every other reason goes to the base.
        if (reason == ShapeSelectionReason.Added)
        {
            return;
        }

        base.SelectOnly(reason);
    }

    void IAssetConsumer.Navigate()
    {
        if (Marker != null)
        {
            // Navigation shows the owning marker, not the picture itself.
            ProjectNavigator.ShowShape(Marker, true);
        }
    }

    /// <inheritdoc />
    public override bool ShowInTimeline
    {
        get => false;
        set => base.ShowInTimeline = value;
    }

    /// <inheritdoc />
    protected override bool UsesTimeline
    {
        // Paired with ShowInTimeline, this keeps the picture out of timeline handling altogether.
        get => false;
    }

    /// <inheritdoc />
    public override bool CanChangeZOrder => false;

    /// <inheritdoc />
    public override bool CanSize => false;

    /// <inheritdoc />
    public override bool SupportsStates => false;

    /// <inheritdoc />
    public override void Paste(ShapePasteEventArgs e)
    {
        //Uses the \Marker property to re-connect.
        if (e.FocusedShape is IMarkerShape marker)
        {
            // Resolves the picture's asset by AssetGuid among the pasted slide's assets. Paste has
            // no effect when the focused shape is not a marker.
            marker.MediaAsset = e.Slide.Assets.FindAsset(AssetGuid);

            // Links the picture and the marker in both directions, then selects the marker with
            // the Pasted reason.
            Marker = marker;
            marker.Picture = this;
            marker.SelectOnly(ShapeSelectionReason.Pasted);
        }
    }

    /// <inheritdoc />
    protected override ISlideBase GetSlideCore()
    {
        return Marker?.Slide;
    }

    /// <inheritdoc />
    protected override void OnInvalidated(EventArgs e)
    {
        base.OnInvalidated(e);

        if (Marker is { IsDisposed: false })
        {
            // Repaints only the marker's media area and flags the marker as changed without a
            // visual change.
            Marker.Invalidate(Marker.MediaBounds, DirtyReason.NonVisual);
            Marker.MakeDirty(true, DirtyReason.NonVisual);
        }
    }

    /// <inheritdoc />
    public override IShapeCollection Shapes
    {
        get => Marker?.Shapes;
        set => base.Shapes = value;
    }

    /// <inheritdoc />
    protected internal override RectangleF GetBoundsCore(BoundsArgs e)
    {
        // Bounds follow the marker's MediaBounds, and the base bounds are used only while no
        // marker is set.
        return Marker?.MediaBounds ?? base.GetBoundsCore(e);
    }

    /// <inheritdoc />
    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);
    }

    /// <inheritdoc />
    protected override ShapeLayer CreateLayerInstance()
    {
        // Builds the layer by reflection from LayerType with a null layers argument and this
        // picture. The layer type therefore needs a constructor that accepts those two arguments.
        return (ShapeLayer)Activator.CreateInstance(LayerType, new object[] { null, this });
    }

    internal void Initialize(IMarkerShape marker)
    {
        // Rejects a null marker before anything is initialized.
        if (marker == null) throw new ArgumentNullException(nameof(marker));

        base.Initialize();

        Marker = marker;
    }

    /// <inheritdoc />
    public MarkerPicture() { }

    /// <inheritdoc />
    public MarkerPicture(MarkerPicture other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // A copy gets its own identity instead of sharing the source picture's Guid.
        Guid = Guid.NewGuid();
    }

    /// <inheritdoc />
    public MarkerPicture(XElement xelement, IXContext context)
        : base(xelement, context) { }

    private MarkerPicture(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Only a clone-state deserialization gets a new Guid. Any other deserialization keeps the
        // stored one.
        if (context.State == StreamingContextStates.Clone)
        {
            Guid = Guid.NewGuid();
        }
    }
}
