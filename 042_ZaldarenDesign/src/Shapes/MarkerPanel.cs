/*
 * Panel that takes its slide, child shapes and bounds from the marker shape it is bound to through
 * Initialize. It passes its own invalidation, resizing and moves back to that marker. Until
 * Initialize runs, Marker is null, and the overrides either fall back to the base behavior or
 * return null.
 */
#region Imports

using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Design.Shapes;

/// <summary>
/// A panel that holds the description for any
/// <see cref="MarkerShape"/> instances.
/// </summary>
[Serializable]
public sealed class MarkerPanel :
    Panel,
    IMarkerPanel
{

    /// <summary>
    /// Used as the XML element name through XName, which converts this string implicitly.
    /// </summary>
    public const string LocalName = "markerPnl";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public IMarkerShape Marker { get; private set; }

    /// <inheritdoc />
    protected override Type LayerType => typeof (MarkerPanelLayer);

    /// <inheritdoc />
    protected override ISlideBase GetSlideCore()
    {
        return Marker?.Slide;
    }

    /// <inheritdoc />
    public override bool DisplayAnimationsButton => false;

    /// <inheritdoc />
    public override bool ShowInTimeline
    {
        // Always reports false. The setter still forwards to the base, so an assigned value is
        // stored but never read back here.
        get => false;
        set => base.ShowInTimeline = value;
    }

    /// <inheritdoc />
    protected override void OnInvalidated(EventArgs e)
    {
        base.OnInvalidated(e);

        // Skipped while no marker is bound or once it is disposed, so invalidation never reaches a
        // disposed marker.
        if (Marker is { IsDisposed: false })
        {
            // Repaints only the panel's area of the marker and flags the marker as changed without
            // a visual change.
            Marker.Invalidate(Marker.PanelBounds, DirtyReason.NonVisual);
            Marker.MakeDirty(true, DirtyReason.NonVisual);
        }
    }

    /// <inheritdoc />
    public override IShapeCollection Shapes
    {
        // Returns the marker's shape collection, so the panel has no children of its own; this is
        // null when unbound.
        get => Marker?.Shapes;
        set => base.Shapes = value;
    }

    /// <inheritdoc />
    protected internal override RectangleF GetBoundsCore(BoundsArgs e)
    {
        // The marker's PanelBounds is the source of truth, and OnLocationChanged writes moves back
        // into it.
        return Marker?.PanelBounds ?? base.GetBoundsCore(e);
    }

    /// <inheritdoc />
    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);

        if (Marker?.DescriptionBox != null)
        {
            // Makes the description box recompute after the panel is resized.
            Marker.DescriptionBox.MakeDirty(true);
        }
    }

    /// <inheritdoc />
    public override bool SupportsStates => false;

    /// <inheritdoc />
    protected override void OnLocationChanged(LocationEventArgs e)
    {
        base.OnLocationChanged(e);

        if (Marker != null)
        {
            // Keeps the marker's PanelBounds in step with the moved panel, so GetBoundsCore
            // reports the new position.
            Marker.PanelBounds = e.NewLocation;
        }
    }

    /// <inheritdoc />
    public void Initialize(IMarkerShape marker)
    {
        if (marker == null) throw new ArgumentNullException(nameof(marker));

        // Runs the base setup before the marker is attached, so that setup sees no Marker yet.
        base.Initialize();

        Marker = marker;

        UserDefinedSize = true;
        AutoScrollMargin = System.Drawing.Size.Empty;
    }

    /// <inheritdoc />
    public MarkerPanel() { }

    /// <inheritdoc />
    public MarkerPanel(MarkerPanel other, CopyOptions copyOptions) : base(other, copyOptions) { }

    /// <inheritdoc />
    public MarkerPanel(XElement xelement, IXContext context)
        : base(xelement, context) { }

}
