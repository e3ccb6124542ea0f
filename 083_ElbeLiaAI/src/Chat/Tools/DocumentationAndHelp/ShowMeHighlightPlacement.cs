/*
 * Turns a rectangle given relative to a host control into a position on the highlight overlay,
 * then asks the highlight session to move there. The Location offsets from the host up toward the
 * main form are summed, the bounds are padded by 10 pixels per side, and the result is converted
 * to screen coordinates and made relative to the overlay origin. A rectangle that spills past the
 * overlay is shifted back and clipped. False is returned, and the session is left untouched, when
 * there is no host, no main form, or no area left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.View;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal static class ShowMeHighlightPlacement {
    internal static bool TryMoveHighlight(
        ShowMeHighlightSession highlightSession,
        Control hostControl,
        Rectangle bounds,
        double duration,
        System.Action? nextAction = null,
        System.Action? onNextActionCancelled = null) {
        if (hostControl == null) {
            return false;
        }

        var clientRect = GetClientRectFromHostChain(hostControl, bounds);
        return TryMoveHighlightRelativeToOverlay(highlightSession, clientRect, duration, nextAction, onNextActionCancelled);
    }

    /// <summary>
    /// Walks Location offsets from the host control up to (but not including) <see cref="MainFormBase.Current"/>,
    /// accumulating a client-relative rect.
    /// </summary>
    private static Rectangle GetClientRectFromHostChain(Control hostControl, Rectangle bounds) {
        int locationOffsetX = 0;
        int locationOffsetY = 0;

        // The walk stops at the main form, or at the top of a parent chain that never reaches it.
        // In that second case every ancestor's offset is summed.
        for (var control = hostControl; control != null && control != MainFormBase.Current; control = control.Parent) {
            locationOffsetX += control.Location.X;
            locationOffsetY += control.Location.Y;
        }

        // Inflate widens each side by 10. For example, bounds (5, 5, 20, 10) become (-5, -5, 40,
        // 30) before the offsets are added.
        bounds.Inflate(10, 10);
        var clientRect = bounds;
        clientRect.X = bounds.X + locationOffsetX;
        clientRect.Y = bounds.Y + locationOffsetY;
        return clientRect;
    }

    /// <summary>
    /// Converts client-relative coordinates to screen coordinates, then makes them relative to the overlay origin.
    /// When outside the overlay, shifts and clips the rect inside. Skips when the result is empty.
    /// </summary>
    private static bool TryMoveHighlightRelativeToOverlay(
        ShowMeHighlightSession highlightSession,
        Rectangle clientRect,
        double duration,
        System.Action? nextAction,
        System.Action? onNextActionCancelled) {
        var host = MainFormBase.Current;
        if (host == null) {
            return false;
        }

        var screenRect = host.RectangleToScreen(clientRect);
        var overlayOrigin = AnchoredWindow.GetOverlayOriginPhysical(host);
        var overlaySize = AnchoredWindow.GetOverlaySizePhysical(host);
        Rectangle overlayRelativeRect = screenRect with {
            X = screenRect.X - overlayOrigin.X,
            Y = screenRect.Y - overlayOrigin.Y,
        };

        if (IsHighlightOutsideOverlay(overlayRelativeRect, overlaySize)) {
            overlayRelativeRect = FitHighlightToOverlay(overlayRelativeRect, overlaySize);
        }

        if (overlayRelativeRect.Width <= 0 || overlayRelativeRect.Height <= 0) {
            return false;
        }

        // The session takes height before width, and the arguments here follow that order.
        highlightSession.MoveHighlight(
            overlayRelativeRect.X,
            overlayRelativeRect.Y,
            overlayRelativeRect.Height,
            overlayRelativeRect.Width,
            duration,
            nextAction,
            onNextActionCancelled);
        return true;
    }

    private static Rectangle FitHighlightToOverlay(Rectangle overlayRelativeRect, Size overlaySize) {
        var x = overlayRelativeRect.X;
        var y = overlayRelativeRect.Y;
        var width = overlayRelativeRect.Width;
        var height = overlayRelativeRect.Height;

        // Example with an 800x600 overlay and rect (750, 580, 100, 40): overflowRight 50 moves x
        // to 700 and overflowBottom 20 moves y to 560, so the rect fits with no clipping. A rect
        // 900 wide at x 10 shifts to -100, is clamped to 0, and is then cut to width 800.
        int overflowRight = overlayRelativeRect.Right - overlaySize.Width;
        if (overflowRight > 0) {
            x -= overflowRight;
        }

        int overflowBottom = overlayRelativeRect.Bottom - overlaySize.Height;
        if (overflowBottom > 0) {
            y -= overflowBottom;
        }

        if (x < 0) {
            x = 0;
        }

        if (y < 0) {
            y = 0;
        }

        if (x + width > overlaySize.Width) {
            width = overlaySize.Width - x;
        }

        if (y + height > overlaySize.Height) {
            height = overlaySize.Height - y;
        }

        // Math.Max keeps the size from going negative when the overlay leaves no room. For
        // example, a zero-width overlay yields width 0, which the caller rejects as empty.
        return new Rectangle(x, y, Math.Max(0, width), Math.Max(0, height));
    }

    /// <summary>
    /// Crossing any edge by even one pixel triggers fitting. A rect whose Right equals the overlay
    /// width still counts as inside.
    /// </summary>
    private static bool IsHighlightOutsideOverlay(Rectangle overlayRelativeRect, Size overlaySize) {
        return overlayRelativeRect.X < 0
            || overlayRelativeRect.Y < 0
            || overlayRelativeRect.Right > overlaySize.Width
            || overlayRelativeRect.Bottom > overlaySize.Height;
    }
}
