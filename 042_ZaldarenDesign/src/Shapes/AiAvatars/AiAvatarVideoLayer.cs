/*
 * Paints an AI avatar video shape on the stage and handles input for it. While the avatar is
 * generating, has failed, or its subscription is inactive, a status overlay is painted. While the
 * shape is selected, an edit button and a thumbs-up/down feedback pill are painted with the
 * handles. Hover, clicks, keys and hit tests go through an AiAvatarHotspotController, which calls
 * back through IAiAvatarHotspotHost to ask which hotspots exist, where they are, and to activate
 * them. The retry button's position is known only after a shape paint, so retry hit tests rely on
 * the bounds that paint stored.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Autofac;

namespace Zaldaren.Design.Shapes.AiAvatars;

/// <summary>
/// A <see cref="VideoLayer"/> for an <see cref="AiAvatarVideo"/> shape that paints a status overlay when
/// the shape is generating, has failed, or has a subscription error.
/// </summary>
internal sealed class AiAvatarVideoLayer : VideoLayer, IAiAvatarHotspotHost
{
    /// <summary>
    /// Resolved from the container when the layer is built; it runs retry and feedback submission.
    /// </summary>
    private readonly IAiAvatarInteractionService interactionService = Configuration.ContainerFactoryBase.Container.Resolve<IAiAvatarInteractionService>();
    private readonly AiAvatarHotspotController hotspotController;
    /// <summary>
    /// Written only by UpdateRetryButton and read by TryGetRetryButtonBounds; the bounds are
    /// fractions of the shape's width and height, so they follow the shape when it moves or
    /// resizes.
    /// </summary>
    private bool isRetryButtonActive;
    private RectangleF retryButtonRelativeBounds = RectangleF.Empty;

    public AiAvatarVideoLayer(
        Zaldaren.Drawing.Imaging.Layers layers,
        IShape shape)
            : base(layers, shape)
    {
        hotspotController = new AiAvatarHotspotController(this);
    }

    /// <summary>
    /// A tooltip is possible whenever a hovered edit button or feedback pill could supply one.
    /// </summary>
    public override bool CanHaveStageToolTip => IsEditButtonAvailable || IsFeedbackPillVisible() || base.CanHaveStageToolTip;

    /// <summary>
    /// `!= true` treats a missing StageLayers as not dragging, so the button still shows then.
    /// </summary>
    private bool IsEditButtonAvailable => Features.AiAvatarsAvailable.IsAvailable() && Selected && !Locked && StageLayers?.IsDragging != true;

    /// <summary>
    /// If the avatar has a poster, painting is not skipped for a missing asset, so the overlay
    /// still has something to sit on.
    /// </summary>
    protected override bool ShouldSkipPaintWithNoAsset => (Shape as AiAvatarVideo)?.HasPoster != true && base.ShouldSkipPaintWithNoAsset;

    public override string AccessibleDescription
    {
        get
        {
            // Checks run in the same order as painting: an inactive subscription is reported even
            // when the avatars feature is off, then failure, then generation, then the pill.
            if (Shape is not AiAvatarVideo avatar)
            {
                return base.AccessibleDescription;
            }

            if (AiAvatarOverlayRenderer.ShouldShowInactiveSubscriptionOverlay(
                    avatar,
                    Features.AiAssistantSubscription.IsAvailable(),
                    SubscriptionFeatures.AiAssistant.Status))
            {
                // The edit action is not appended here, unlike the other states.
                return $"{Zaldaren.Design.Properties.Resources.AiAvatarInactiveSubscriptionOverlayTitle}. {Zaldaren.Design.Properties.Resources.AiAvatarInactiveSubscriptionOverlayDescription}";
            }

            if (!Features.AiAvatarsAvailable.IsAvailable())
            {
                return base.AccessibleDescription;
            }

            if (avatar.HasFailed)
            {
                return AppendEditAction(AiAvatarOverlayRenderer.BuildFailedAccessibleDescription(avatar));
            }

            if (avatar.IsGenerating)
            {
                var generating = $"{Zaldaren.Design.Properties.Resources.AiAvatarGeneratingOverlayTitle}. {Zaldaren.Design.Properties.Resources.AiAvatarGeneratingOverlayDescription}";
                return AppendEditAction(generating);
            }

            if (IsFeedbackPillVisible())
            {
                var baseDesc = AppendEditAction(base.AccessibleDescription);
                var pillDesc = Zaldaren.Design.Properties.Resources.AiAvatarFeedbackPillAccessibleDescription;
                // If there is no base text at all, only the pill description is returned, with no
                // leading separator.
                return string.IsNullOrEmpty(baseDesc) ? pillDesc : $"{baseDesc}. {pillDesc}";
            }

            return AppendEditAction(base.AccessibleDescription);
        }
    }

    /// <summary>
    /// Adds the edit action name only while the edit button is usable, and not if the text already
    /// contains it. For example, "Video" becomes "Video. " plus the name, and null or empty becomes
    /// just the name.
    /// </summary>
    private string AppendEditAction(string description)
    {
        var editActionName = Zaldaren.Design.Properties.Resources.AiAvatarEditActionName;
        if (!IsEditButtonAvailable || description?.Contains(editActionName) == true)
        {
            return description;
        }

        return string.IsNullOrEmpty(description)
            ? editActionName
            : $"{description}. {editActionName}";
    }

    protected override RectangleF AdjustRenderRectangle(RectangleF drawingLocation)
    {
        var bounds = base.AdjustRenderRectangle(drawingLocation);
        // The shape's own bounds are both the anchor for the decorations and the rectangle that
        // gets enlarged.
        return UnionDecorationBounds(bounds, bounds);
    }

    protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var bounds = base.UnrotatedBoundingBox(zoomScaleFactor);
        // Decorations are placed from the shape's adjusted, normalized draw location, not from the
        // base bounding box, which is then enlarged to include them.
        var shapeBounds = base.AdjustRenderRectangle(Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(DrawLocation));
        return UnionDecorationBounds(shapeBounds, bounds);
    }

    /// <summary>
    /// Enlarges bounds to cover the edit button and feedback pill at the current stage scale, so
    /// the areas they cover are included in redraw and bounds.
    /// </summary>
    private RectangleF UnionDecorationBounds(RectangleF shapeBounds, RectangleF bounds)
    {
        var scale = GetStageScale();
        if (IsEditButtonAvailable)
        {
            bounds = RectangleF.Union(bounds, ShapeEditButtonRenderer.GetBounds(shapeBounds, scale));
        }

        if (IsFeedbackPillVisible())
        {
            bounds = RectangleF.Union(bounds, AiAvatarFeedbackPillRenderer.GetRect(shapeBounds, scale));
        }

        return bounds;
    }

    protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
    {
        base.OnPaintShapeLayer(e);

        // Pre-render and animation passes get no overlay.
        if (e.Contains(PaintState.PreRender) || e.Contains(PaintState.Animations) ||
            Shape is not AiAvatarVideo avatar)
        {
            return;
        }

        var subscriptionAvailable = Configuration.Features.AiAssistantSubscription.IsAvailable();
        var subscriptionStatus = Configuration.Subscriptions.SubscriptionFeatures.AiAssistant.Status;
        var showInactive = AiAvatarOverlayRenderer.ShouldShowInactiveSubscriptionOverlay(
            avatar,
            subscriptionAvailable,
            subscriptionStatus);

        // With the feature off and no subscription overlay, the retry button is cleared so a
        // position stored by an earlier paint can no longer be hit.
        if (!showInactive && !Features.AiAvatarsAvailable.IsAvailable())
        {
            UpdateRetryButton(RectangleF.Empty);
            return;
        }

        if (!showInactive && !avatar.HasFailed && !avatar.IsGenerating)
        {
            return;
        }

        // The poster's device rectangle and zoom factor let Paint place the overlay over the
        // poster when one exists.
        var hasPoster = AiAvatarOverlayRenderer.TryGetPosterDeviceRect(
            e,
            avatar,
            out var posterDeviceRect,
            out var zoomScaleFactor);

        RectangleF buttonRect;
        if (showInactive)
        {
            buttonRect = AiAvatarOverlayRenderer.Paint(
                e.Graphics,
                e.Bounds,
                hasPoster,
                posterDeviceRect,
                zoomScaleFactor,
                Zaldaren.Design.Properties.Resources.AiAvatarInactiveSubscriptionOverlayTitle,
                [(Zaldaren.Design.Properties.Resources.AiAvatarInactiveSubscriptionOverlayDescription, false)],
                infoButtonLabel: null,
                isError: true);
        }
        else if (avatar.HasFailed)
        {
            var bodyRuns = AiAvatarOverlayRenderer.BuildFailedBodyRuns(avatar);
            // A null label gives the failed overlay no button, for failures that cannot be
            // retried.
            var infoButtonLabel = AiAvatarOverlayRenderer.IsRetryAvailable(avatar)
                ? Zaldaren.Design.Properties.Resources.AiAvatarRetryButtonLabel
                : null;
            buttonRect = AiAvatarOverlayRenderer.Paint(
                e.Graphics,
                e.Bounds,
                hasPoster,
                posterDeviceRect,
                zoomScaleFactor,
                Zaldaren.Design.Properties.Resources.AiAvatarFailedOverlayTitle,
                bodyRuns,
                infoButtonLabel,
                isError: true,
                retryHighlighted: hotspotController.IsHighlighted(AiAvatarHotspot.Retry));
        }
        else
        {
            buttonRect = AiAvatarOverlayRenderer.Paint(
                e.Graphics,
                e.Bounds,
                hasPoster,
                posterDeviceRect,
                zoomScaleFactor,
                Zaldaren.Design.Properties.Resources.AiAvatarGeneratingOverlayTitle,
                [(Zaldaren.Design.Properties.Resources.AiAvatarGeneratingOverlayDescription, false)],
                infoButtonLabel: null,
                isError: false,
                showProgressIndicator: true);
        }

        // The rectangle returned by Paint becomes the retry hotspot; an empty rectangle turns
        // retry hit testing off.
        UpdateRetryButton(buttonRect);
    }

    protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        base.OnPaintHandles(e, bounds, m);
        // These are painted with the handle bounds at scale 1f, while hit testing uses
        // DrawLocation at GetStageScale.
        PaintEditButton(e.Graphics, bounds);
        PaintFeedbackPill(e.Graphics, bounds);
    }

    private void PaintEditButton(Graphics graphics, RectangleF bounds)
    {
        if (!IsEditButtonAvailable)
        {
            return;
        }

        var buttonRect = ShapeEditButtonRenderer.GetBounds(bounds, 1f);
        var highlighted = hotspotController.IsHighlighted(AiAvatarHotspot.Edit);
        ShapeEditButtonRenderer.Paint(graphics, buttonRect, highlighted);
    }

    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        base.OnSelectionChanged(e);
        // The edit button and pill need Selected, so hover and focus state are reset when
        // selection is lost.
        if (!Selected)
        {
            hotspotController.Reset();
        }
    }

    /// <summary>
    /// Stores the button as fractions of DrawLocation. Shape (100,50) sized 200x100 with button
    /// (150,120) sized 40x20 gives (0.25, 0.7, 0.2, 0.2).
    /// </summary>
    private void UpdateRetryButton(RectangleF buttonRect)
    {
        isRetryButtonActive = false;
        retryButtonRelativeBounds = RectangleF.Empty;
        if (buttonRect.IsEmpty)
        {
            return;
        }

        var shapeBounds = DrawLocation;
        // A zero-size shape would divide by zero, so retry stays inactive.
        if (shapeBounds.Width <= 0f || shapeBounds.Height <= 0f)
        {
            return;
        }

        retryButtonRelativeBounds = new RectangleF(
            (buttonRect.Left - shapeBounds.Left) / shapeBounds.Width,
            (buttonRect.Top - shapeBounds.Top) / shapeBounds.Height,
            buttonRect.Width / shapeBounds.Width,
            buttonRect.Height / shapeBounds.Height);
        isRetryButtonActive = true;
    }

    protected override DragEdge GetDragEdge(int x, int y)
    {
        // Hover state is updated as a side effect of every edge query, including the one
        // DoFrameHitTest makes.
        hotspotController.UpdateHover(x, y);

        // Over a hotspot the point reports Move instead of a resize edge, which DoFrameHitTest and
        // GetDragCursor rely on.
        return hotspotController.HoveredHotspot is not null
            ? DragEdge.Move
            : base.GetDragEdge(x, y);
    }

    protected override bool DoFrameHitTest(int x, int y)
    {
        // Hotspots outside the shape frame still count as hits on this layer.
        return base.DoFrameHitTest(x, y)
            || GetDragEdge(x, y) == DragEdge.Move;
    }

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        return dragEdge == DragEdge.Move
            && hotspotController.TryHitTest(e.X, e.Y, out _)
            ? Cursors.Hand
            : base.GetDragCursor(dragEdge, e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // A left click that activates a hotspot is consumed, and the base layer never sees the
        // mouse up.
        if (e.Button == MouseButtons.Left
            && hotspotController.TryActivate(e.X, e.Y))
        {
            return;
        }

        base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        hotspotController.UpdateHover(e.X, e.Y);

        // The tooltip offset is recalculated on every move, because the hovered hotspot can
        // change.
        UpdateTooltipOffset();
    }

    protected internal override string GetToolTip(Point mousePoint)
    {
        if (hotspotController.TryHitTest(mousePoint.X, mousePoint.Y, out var hotspot))
        {
            // Retry has no tooltip of its own and falls back to the base text.
            return hotspot switch
            {
                AiAvatarHotspot.Edit => Zaldaren.Design.Properties.Resources.AiAvatarEditTooltip,
                AiAvatarHotspot.ThumbsUp or AiAvatarHotspot.ThumbsDown => Zaldaren.Design.Properties.Resources.AiAvatarFeedbackPillTooltip,
                _ => base.GetToolTip(mousePoint)
            };
        }

        return base.GetToolTip(mousePoint);
    }

    public override void ClearHoverEffects()
    {
        base.ClearHoverEffects();
        hotspotController.ClearHover();
        ResetTooltipOffset();
    }

    public override bool ProcessCmdKey(Keys keyData)
    {
        return hotspotController.ProcessCmdKey(keyData) switch
        {
            AiAvatarHotspotKeyOutcome.Handled => true,
            AiAvatarHotspotKeyOutcome.FocusReleased => false,
            _ => base.ProcessCmdKey(keyData)
        };
    }

    public bool IsHotspotAvailable(AiAvatarHotspot hotspot)
    {
        return hotspot switch
        {
            AiAvatarHotspot.Edit => IsEditButtonAvailable,
            AiAvatarHotspot.Retry => AiAvatarOverlayRenderer.IsRetryAvailable(Shape as AiAvatarVideo),
            AiAvatarHotspot.ThumbsUp or AiAvatarHotspot.ThumbsDown => IsFeedbackPillVisible(),
            _ => false
        };
    }

    /// <summary>
    /// Bounds are in DrawLocation space at the stage scale. The pill is split in half: a 60-wide
    /// pill at Left 0 gives ThumbsUp 0–30 and ThumbsDown 30–60.
    /// </summary>
    public bool TryGetHotspotBounds(AiAvatarHotspot hotspot, out RectangleF bounds)
    {
        switch (hotspot)
        {
            case AiAvatarHotspot.Edit:
                if (!IsEditButtonAvailable)
                {
                    bounds = RectangleF.Empty;
                    return false;
                }

                bounds = ShapeEditButtonRenderer.GetBounds(DrawLocation, GetStageScale());
                return true;
            case AiAvatarHotspot.Retry:
                return TryGetRetryButtonBounds(out bounds);
            case AiAvatarHotspot.ThumbsUp:
            case AiAvatarHotspot.ThumbsDown:
                if (!IsFeedbackPillVisible())
                {
                    bounds = RectangleF.Empty;
                    return false;
                }

                var pillRect = FeedbackPillRect;
                var halfWidth = pillRect.Width / 2;
                bounds = hotspot == AiAvatarHotspot.ThumbsUp
                    ? new RectangleF(pillRect.Left, pillRect.Top, halfWidth, pillRect.Height)
                    : new RectangleF(pillRect.Left + halfWidth, pillRect.Top, pillRect.Width - halfWidth, pillRect.Height);
                return true;
            default:
                throw new ArgumentOutOfRangeException(nameof(hotspot));
        }
    }

    /// <summary>
    /// Places the tooltip under the bottom centre of the hovered hotspot. The anchor is mapped to
    /// stage client coordinates, and the mouse position is subtracted from it. Anchor (220,140)
    /// with mouse (200,100) gives offset (20,40).
    /// </summary>
    private void UpdateTooltipOffset()
    {
        if (StageContext is not Stage stage || stage.ToolTip is not ToolTipEx tooltip)
        {
            return;
        }

        RectangleF bounds;
        switch (hotspotController.HoveredHotspot)
        {
            case AiAvatarHotspot.Edit:
                if (!TryGetHotspotBounds(AiAvatarHotspot.Edit, out bounds))
                {
                    tooltip.Offset = default;
                    return;
                }

                break;
            case AiAvatarHotspot.ThumbsUp or AiAvatarHotspot.ThumbsDown:
                // Either thumb anchors to the whole pill, so the tooltip does not jump between the
                // halves.
                bounds = FeedbackPillRect;
                break;
            // Retry and no hover both reset the offset.
            default:
                tooltip.Offset = default;
                return;
        }

        var points = new[] { new PointF(bounds.Left + (bounds.Width / 2), bounds.Bottom) };
        using var matrix = StageContext.Matrix;
        matrix.TransformPoints(points);
        var mousePoint = stage.PointToClient(Cursor.Position);
        tooltip.Offset = Point.Round(new PointF(points[0].X - mousePoint.X, points[0].Y - mousePoint.Y));
    }

    private void ResetTooltipOffset()
    {
        if (StageContext is Stage stage && stage.ToolTip is ToolTipEx tooltip)
        {
            tooltip.Offset = default;
        }
    }

    public void Activate(AiAvatarHotspot hotspot)
    {
        switch (hotspot)
        {
            case AiAvatarHotspot.Edit:
                // Looked up by name; if no such command exists, nothing happens.
                Command.GetCommand("EditAiAvatar")?.Execute();
                return;
            case AiAvatarHotspot.Retry:
                interactionService.RetryGeneration();
                return;
            case AiAvatarHotspot.ThumbsUp:
            case AiAvatarHotspot.ThumbsDown:
                if (Shape is AiAvatarVideo avatar)
                {
                    NotifyFeedback(avatar, isThumbsUp: hotspot == AiAvatarHotspot.ThumbsUp);
                }

                return;
            default:
                throw new ArgumentOutOfRangeException(nameof(hotspot));
        }
    }

    /// <summary>
    /// Lets the controller request a repaint of the shape when its hover or focus changes.
    /// </summary>
    void IAiAvatarHotspotHost.Invalidate()
    {
       Shape.Invalidate();
    }

    private void NotifyFeedback(AiAvatarVideo avatar, bool isThumbsUp)
    {
        // The pill's screen anchor, or the cursor if there is none, goes to the service along with
        // the vote.
        interactionService.SubmitFeedback(avatar, isThumbsUp, GetFeedbackPillScreenAnchor());

        // A repaint is forced only when submitting made the pill hidden, so it disappears straight
        // away.
        if (!IsFeedbackPillVisible())
        {
            Shape.Invalidate();
        }
    }

    /// <summary>
    /// Rebuilds absolute bounds from the stored fractions. With the earlier example moved to
    /// (300,50) at the same size, the bounds are (350,120) sized 40x20. False until a shape paint
    /// has stored a button.
    /// </summary>
    private bool TryGetRetryButtonBounds(out RectangleF buttonBounds)
    {
        buttonBounds = RectangleF.Empty;
        if (!isRetryButtonActive)
        {
            return false;
        }

        var shapeBounds = DrawLocation;
        if (shapeBounds.Width <= 0f || shapeBounds.Height <= 0f)
        {
            return false;
        }

        buttonBounds = new RectangleF(
            shapeBounds.Left + (retryButtonRelativeBounds.Left * shapeBounds.Width),
            shapeBounds.Top + (retryButtonRelativeBounds.Top * shapeBounds.Height),
            retryButtonRelativeBounds.Width * shapeBounds.Width,
            retryButtonRelativeBounds.Height * shapeBounds.Height);
        return true;
    }

    private bool IsFeedbackPillVisible()
    {
        return Features.AiAvatarsAvailable.IsAvailable()
            && Selected
            && StageLayers?.IsDragging != true
            && CanShowFeedbackPill(Shape as AiAvatarVideo);
    }

    /// <summary>
    /// The pill shows only for a finished video with an asset, when no feedback has been given and
    /// no feedback dialog is open.
    /// </summary>
    private static bool CanShowFeedbackPill(AiAvatarVideo avatar)
    {
        return avatar is not null
               && avatar.HasVideoAsset
               && !avatar.IsGenerating
               && !avatar.HasFailed
               && !avatar.FeedbackGiven
               && !avatar.FeedbackDialogOpen;
    }

    private void PaintFeedbackPill(Graphics graphics, RectangleF bounds)
    {
        if (!IsFeedbackPillVisible())
        {
            return;
        }

        var rect = AiAvatarFeedbackPillRenderer.GetRect(bounds, 1f);
        AiAvatarFeedbackPillRenderer.Draw(graphics, rect, GetPillActiveSide());
    }

    private FeedbackHoverSide GetPillActiveSide()
    {
        // Mouse hover over a thumb wins; otherwise keyboard focus decides which side is drawn
        // active.
        var highlightedHotspot = hotspotController.HoveredHotspot is AiAvatarHotspot.ThumbsUp or AiAvatarHotspot.ThumbsDown
            ? hotspotController.HoveredHotspot
            : hotspotController.FocusedHotspot;

        return highlightedHotspot switch
        {
            AiAvatarHotspot.ThumbsUp => FeedbackHoverSide.ThumbsUp,
            AiAvatarHotspot.ThumbsDown => FeedbackHoverSide.ThumbsDown,
            _ => FeedbackHoverSide.None
        };
    }

    private RectangleF FeedbackPillRect => AiAvatarFeedbackPillRenderer.GetRect(DrawLocation, GetStageScale());

    private Point GetFeedbackPillScreenAnchor()
    {
        // Falls back to the current cursor position when the renderer gives no anchor.
        return AiAvatarFeedbackPillRenderer.TryGetFeedbackPillScreenAnchor(Shape as AiAvatarVideo)
            ?? Cursor.Position;
    }

    private float GetStageScale()
    {
        using var matrix = StageContext?.Matrix;
        // Defaults to 1 when there is no stage context or the matrix scale is not positive.
        return matrix is not null && matrix.GetScale() > 0f ? matrix.GetScale() : 1f;
    }
}
