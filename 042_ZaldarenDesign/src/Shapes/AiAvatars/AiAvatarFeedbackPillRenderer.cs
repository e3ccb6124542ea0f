/*
 * Draws a small white rounded box with thumbs-up and thumbs-down icons just past an AI avatar's
 * bottom-right corner, and works out where it sits and which half the cursor is over. GetRect
 * places the box in stage units from the avatar bounds and zoom. GetAnchorPoint and
 * TryGetFeedbackPillScreenAnchor turn its bottom-right corner into a screen point. Draw paints the
 * background, then fills two icon paths cloned from templates that are parsed once, colouring the
 * hovered side differently.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Shapes.AiAvatars;

public static class AiAvatarFeedbackPillRenderer
{
    private static readonly Color Background = Color.White;
    private static readonly Color IconColor = ColorTranslator.FromHtml("#54676E");
    private static readonly Color IconHoverColor = ColorTranslator.FromHtml("#2A8DD4");
    private static readonly Color Border = ColorTranslator.FromHtml("#C2CDD4");

    /// <summary>
    /// Each template is parsed from icon path data on first use and then shared by every Draw call,
    /// so it is only ever cloned and never transformed in place.
    /// </summary>
    private static readonly Lazy<GraphicsPath> ThumbUpTemplate =
        new(() => ToGraphicsPath(IconData.GetPathData(IconType.ThumbUp)));
    private static readonly Lazy<GraphicsPath> ThumbDownTemplate =
        new(() => ToGraphicsPath(IconData.GetPathData(IconType.ThumbDown)));

    /// <summary>
    /// Layout at scale 1: the box size, corner radius and each icon's top-left offset from the box
    /// corner, all scaled in Draw by the real box size over this one.
    /// </summary>
    internal const float PillWidth = 56;
    internal const float PillHeight = 26;
    private const float CornerRadius = 4;
    private const float ThumbUpOffsetX = 10;
    private const float ThumbUpOffsetY = 6;
    private const float ThumbDownOffsetX = 32;
    private const float ThumbDownOffsetY = 6;

    public static Point? TryGetFeedbackPillScreenAnchor(AiAvatarVideo avatar)
    {
        if (avatar is null)
        {
            return null;
        }

        var stage = BaseCommand.SlideView?.Stage;
        if (stage is null)
        {
            return null;
        }

        // A zero or negative zoom is treated as 1, the same fallback GetRect applies.
        var scale = stage.ScaleX > 0 ? stage.ScaleX : 1f;
        var anchorStage = GetAnchorPoint(avatar.Location, scale);
        // The stage point is rounded to whole units before it is mapped to client and then screen
        // coordinates.
        var anchorClient = stage.StageToClient(Point.Round(anchorStage));

        return stage.PointToScreen(anchorClient);
    }

    internal static RectangleF GetRect(RectangleF drawLocation, float scale)
    {
        if (scale <= 0)
        {
            scale = 1f;
        }

        // Dividing by the zoom keeps the box at 56 by 26 and the gap at 8 once the stage is scaled
        // up again; zoom 2 with avatar right 400 and bottom 300 gives a 28 by 13 box at (376,
        // 304), with its right edge 4 past the avatar's.
        var width = PillWidth / scale;
        var height = PillHeight / scale;
        var pad = 8f / scale;

        return new RectangleF(
            drawLocation.Right + pad - width,
            drawLocation.Bottom + pad,
            width,
            height);
    }

    internal static PointF GetAnchorPoint(RectangleF drawLocation, float scale)
    {
        var pill = GetRect(drawLocation, scale);
        return new PointF(pill.Right, pill.Bottom);
    }

    internal static FeedbackHoverSide GetHoverSide(RectangleF pillRect, float x, float y)
    {
        if (!pillRect.Contains(x, y))
        {
            return FeedbackHoverSide.None;
        }

        // A point exactly on the midpoint counts as the thumbs-down half.
        var midpoint = pillRect.Left + (pillRect.Width / 2f);
        return x < midpoint
            ? FeedbackHoverSide.ThumbsUp
            : FeedbackHoverSide.ThumbsDown;
    }

    internal static void Draw(
        System.Drawing.Graphics g,
        RectangleF pillRect,
        FeedbackHoverSide hoverSide)
    {
        if (pillRect.Width <= 0 || pillRect.Height <= 0)
        {
            return;
        }

        // Antialiasing is on only for this call, and the caller's mode is restored at the end.
        var previousSmoothing = g.SmoothingMode;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        PaintBackground(g, pillRect);

        // Ratios per axis of the real box to the layout size; a 28 by 13 box gives 0.5 for both,
        // so the thumbs-up offset (10, 6) lands 5 right and 3 down from the box corner.
        var scaleX = pillRect.Width / PillWidth;
        var scaleY = pillRect.Height / PillHeight;

        using var normalBrush = new SolidBrush(IconColor);
        using var hoverBrush = new SolidBrush(IconHoverColor);

        using (var thumbUpPath = PlaceIcon(
                   ThumbUpTemplate.Value,
                   ThumbUpOffsetX,
                   ThumbUpOffsetY,
                   pillRect.Left,
                   pillRect.Top,
                   scaleX,
                   scaleY))
        {
            var brush = hoverSide == FeedbackHoverSide.ThumbsUp ? hoverBrush : normalBrush;
            g.FillPath(brush, thumbUpPath);
        }

        using (var thumbDownPath = PlaceIcon(
                   ThumbDownTemplate.Value,
                   ThumbDownOffsetX,
                   ThumbDownOffsetY,
                   pillRect.Left,
                   pillRect.Top,
                   scaleX,
                   scaleY))
        {
            var brush = hoverSide == FeedbackHoverSide.ThumbsDown ? hoverBrush : normalBrush;
            g.FillPath(brush, thumbDownPath);
        }

        g.SmoothingMode = previousSmoothing;
    }

    internal static void PaintBackground(System.Drawing.Graphics g, RectangleF pillRect)
    {
        // Corner radius and border width follow the height ratio only; a height of 13 gives radius
        // 2 and a border 0.5 wide.
        var scale = pillRect.Height / PillHeight;
        var pillRadius = CornerRadius * scale;
        var pillStrokeWidth = 1f * scale;

        using var pillPath = AiAvatarOverlayRenderer.CreateRoundedRect(pillRect, pillRadius);
        using var fillBrush = new SolidBrush(Background);
        g.FillPath(fillBrush, pillPath);

        using var pillPathForDraw = AiAvatarOverlayRenderer.CreateRoundedRect(pillRect, pillRadius);
        using var borderPen = new Pen(Border, pillStrokeWidth);
        g.DrawPath(borderPen, pillPathForDraw);
    }

    private static GraphicsPath PlaceIcon(
        GraphicsPath template,
        float offsetX,
        float offsetY,
        float pillLeft,
        float pillTop,
        float scaleX,
        float scaleY)
    {
        // The clone is scaled, then moved, so a template point px ends at pillLeft + (offsetX +
        // px) × scaleX, and likewise for y; the caller disposes the returned path.
        var path = (GraphicsPath)template.Clone();
        using var matrix = new Matrix(
            scaleX,
            0,
            0,
            scaleY,
            pillLeft + (offsetX * scaleX),
            pillTop + (offsetY * scaleY));
        path.Transform(matrix);
        return path;
    }

    private static GraphicsPath ToGraphicsPath(string pathData)
    {
        // Parses path markup through WPF; a PathGeometry goes to its own converter overload and
        // any other geometry goes to the general one.
        var geometry = System.Windows.Media.Geometry.Parse(pathData);
        if (geometry is System.Windows.Media.PathGeometry pathGeometry)
        {
            return GraphicsPathGeometryHelper.ConvertToGraphicsPath(pathGeometry);
        }

        return GraphicsPathGeometryHelper.ConvertToGraphicsPath(geometry);
    }
}
