using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.AiAvatars;

/// <summary>
/// The overlay an AI avatar shows over its video while it is generated, after its generation
/// failed, or while the AI subscription is inactive: a rounded panel with a title, a body of text
/// runs (plain or bold), an optional progress bar and an optional button (retry).
/// </summary>
internal static class AiAvatarOverlayRenderer
{
    private const float Padding = 12f;
    private const float TitleSize = 10f;
    private const float BodySize = 8.5f;
    private const float ButtonHeight = 24f;
    private const float CornerRadius = 6f;
    private static readonly Color PanelColor = Color.FromArgb(230, 32, 32, 32);
    private static readonly Color ErrorColor = Color.FromArgb(255, 232, 84, 84);
    private static readonly Color AccentColor = Color.FromArgb(255, 96, 160, 255);

    /// <summary>
    /// The overlay for an inactive subscription shows where the avatar's generation was refused
    /// for it, or where the subscription is offered and neither active nor on trial.
    /// </summary>
    public static bool ShouldShowInactiveSubscriptionOverlay(AiAvatarVideo avatar, bool subscriptionAvailable, SubscriptionFeatureStatus status)
    {
        if (avatar is null)
        {
            return false;
        }

        return avatar.GenerationFailure == AiAvatarFailureKind.InactiveSubscription
            || (subscriptionAvailable && status is not (SubscriptionFeatureStatus.Active or SubscriptionFeatureStatus.Trial));
    }

    /// <summary>
    /// A failed generation may be retried when its failure kind allows it.
    /// </summary>
    public static bool IsRetryAvailable(AiAvatarVideo avatar) =>
        avatar is { HasFailed: true } && avatar.GenerationFailure.IsRetryable();

    /// <summary>
    /// The body of the failed overlay: the connectivity text, the retry text, or the text asking
    /// for an edit with the edit action's name in bold.
    /// </summary>
    public static IReadOnlyList<(string Text, bool Bold)> BuildFailedBodyRuns(AiAvatarVideo avatar)
    {
        var failure = avatar?.GenerationFailure ?? AiAvatarFailureKind.None;
        if (failure == AiAvatarFailureKind.Connectivity)
        {
            return [(Zaldaren.Design.Properties.Resources.AiAvatarFailedOverlayDescriptionConnectivity, false)];
        }

        if (failure.IsRetryable())
        {
            return [(Zaldaren.Design.Properties.Resources.AiAvatarFailedOverlayDescriptionRetryable, false)];
        }

        var format = Zaldaren.Design.Properties.Resources.AiAvatarFailedOverlayDescriptionNeedsEditFormat ?? string.Empty;
        var index = format.IndexOf("{0}", StringComparison.Ordinal);
        if (index < 0)
        {
            return [(format, false)];
        }

        return
        [
            (format.Substring(0, index), false),
            (Zaldaren.Design.Properties.Resources.AiAvatarEditActionName, true),
            (format.Substring(index + 3), false),
        ];
    }

    public static string BuildFailedAccessibleDescription(AiAvatarVideo avatar) =>
        $"{Zaldaren.Design.Properties.Resources.AiAvatarFailedOverlayTitle}. {string.Concat(BuildFailedBodyRuns(avatar).Select(run => run.Text))}";

    /// <summary>
    /// Where the avatar's poster is drawn, in device units, and the zoom of the paint; false where
    /// the avatar has no poster, and the overlay covers the whole shape.
    /// </summary>
    public static bool TryGetPosterDeviceRect(PaintLayerEventArgs e, AiAvatarVideo avatar, out RectangleF posterDeviceRect, out float zoomScaleFactor)
    {
        zoomScaleFactor = e.ImageContext?.Scale ?? 1f;
        posterDeviceRect = RectangleF.Empty;
        if (avatar is not { HasPoster: true })
        {
            return false;
        }

        var bounds = e.Bounds;
        posterDeviceRect = RectangleF.FromLTRB(Math.Min(bounds.Left, bounds.Right), Math.Min(bounds.Top, bounds.Bottom),
            Math.Max(bounds.Left, bounds.Right), Math.Max(bounds.Top, bounds.Bottom));
        return !posterDeviceRect.IsEmpty;
    }

    /// <summary>
    /// Paints the overlay over bounds (or over the poster where there is one) and gives the
    /// button's rectangle, empty where there is no button.
    /// </summary>
    public static RectangleF Paint(Graphics g, RectangleF bounds, bool hasPoster, RectangleF posterDeviceRect, float zoomScaleFactor,
        string title, IReadOnlyList<(string Text, bool Bold)> bodyRuns, string infoButtonLabel, bool isError,
        bool retryHighlighted = false, bool showProgressIndicator = false)
    {
        var area = hasPoster && !posterDeviceRect.IsEmpty ? posterDeviceRect : bounds;
        area = RectangleF.FromLTRB(Math.Min(area.Left, area.Right), Math.Min(area.Top, area.Bottom),
            Math.Max(area.Left, area.Right), Math.Max(area.Top, area.Bottom));
        if (area.Width <= 0 || area.Height <= 0)
        {
            return RectangleF.Empty;
        }

        var scale = zoomScaleFactor > 0 ? 1f / zoomScaleFactor : 1f;
        var padding = Padding * scale;
        var panel = RectangleF.Inflate(area, -padding, -padding);
        if (panel.Width <= 0 || panel.Height <= 0)
        {
            panel = area;
        }

        var previousSmoothing = g.SmoothingMode;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        try
        {
            using (var path = CreateRoundedRect(panel, CornerRadius * scale))
            using (var brush = new SolidBrush(PanelColor))
            {
                g.FillPath(brush, path);
            }

            var y = panel.Top + padding;
            using (var titleFont = new Font(FontFamily.GenericSansSerif, TitleSize * scale, FontStyle.Bold, GraphicsUnit.Point))
            using (var titleBrush = new SolidBrush(isError ? ErrorColor : Color.White))
            {
                var titleRect = new RectangleF(panel.Left + padding, y, panel.Width - 2 * padding, titleFont.GetHeight(g) * 2);
                g.DrawString(title ?? string.Empty, titleFont, titleBrush, titleRect);
                y += g.MeasureString(title ?? string.Empty, titleFont, (int)Math.Max(1, titleRect.Width)).Height + padding / 2;
            }

            using (var bodyFont = new Font(FontFamily.GenericSansSerif, BodySize * scale, FontStyle.Regular, GraphicsUnit.Point))
            using (var boldFont = new Font(bodyFont, FontStyle.Bold))
            using (var bodyBrush = new SolidBrush(Color.Gainsboro))
            {
                var x = panel.Left + padding;
                var right = panel.Right - padding;
                foreach (var (text, bold) in bodyRuns ?? [])
                {
                    var font = bold ? boldFont : bodyFont;
                    foreach (var word in (text ?? string.Empty).Split(' '))
                    {
                        var size = g.MeasureString(word + " ", font);
                        if (x + size.Width > right && x > panel.Left + padding)
                        {
                            x = panel.Left + padding;
                            y += bodyFont.GetHeight(g);
                        }

                        g.DrawString(word, font, bodyBrush, x, y);
                        x += size.Width;
                    }
                }

                y += bodyFont.GetHeight(g) + padding / 2;
            }

            if (showProgressIndicator)
            {
                var bar = new RectangleF(panel.Left + padding, y, panel.Width - 2 * padding, 4f * scale);
                using var track = new SolidBrush(Color.FromArgb(80, Color.White));
                using var fill = new SolidBrush(AccentColor);
                g.FillRectangle(track, bar);
                // The bar runs in a loop of two seconds, so repaints show it moving.
                var phase = (Environment.TickCount % 2000) / 2000f;
                g.FillRectangle(fill, bar.Left + bar.Width * phase * 0.75f, bar.Top, bar.Width / 4f, bar.Height);
                y += bar.Height + padding / 2;
            }

            if (string.IsNullOrEmpty(infoButtonLabel))
            {
                return RectangleF.Empty;
            }

            using var buttonFont = new Font(FontFamily.GenericSansSerif, BodySize * scale, FontStyle.Bold, GraphicsUnit.Point);
            var labelSize = g.MeasureString(infoButtonLabel, buttonFont);
            var button = new RectangleF(panel.Left + padding, y, labelSize.Width + 2 * padding, ButtonHeight * scale);
            using (var buttonPath = CreateRoundedRect(button, CornerRadius * scale))
            using (var buttonBrush = new SolidBrush(retryHighlighted ? ControlPaintLight(AccentColor) : AccentColor))
            {
                g.FillPath(buttonBrush, buttonPath);
            }

            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(infoButtonLabel, buttonFont, Brushes.White, button, format);
            }

            return button;
        }
        finally
        {
            g.SmoothingMode = previousSmoothing;
        }
    }

    /// <summary>
    /// A rectangle with corners rounded by radius (at most half its smaller side).
    /// </summary>
    public static GraphicsPath CreateRoundedRect(RectangleF rect, float radius)
    {
        var path = new GraphicsPath();
        var r = Math.Max(0f, Math.Min(radius, Math.Min(rect.Width, rect.Height) / 2f));
        if (r <= 0f)
        {
            path.AddRectangle(rect);
            return path;
        }

        var d = r * 2f;
        path.AddArc(rect.Left, rect.Top, d, d, 180, 90);
        path.AddArc(rect.Right - d, rect.Top, d, d, 270, 90);
        path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
        path.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
        path.CloseFigure();
        return path;
    }

    private static Color ControlPaintLight(Color color) =>
        Color.FromArgb(color.A, Math.Min(255, color.R + 40), Math.Min(255, color.G + 40), Math.Min(255, color.B + 40));
}
