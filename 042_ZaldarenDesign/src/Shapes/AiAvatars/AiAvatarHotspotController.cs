using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.AiAvatars;

/// <summary>
/// Manages focus, hover, hit-testing, and keyboard/mouse activation for the AI avatar
/// action hotspots. Geometry and action wiring are delegated to an
/// <see cref="IAiAvatarHotspotHost"/> so this class stays renderer-free and testable.
/// </summary>
internal sealed class AiAvatarHotspotController
{
    /// <summary>Tab order is left-to-right, top-to-bottom: Retry, Thumbs up, Thumbs down, Edit.</summary>
    private static readonly AiAvatarHotspot[] HotspotOrder =
    {
        AiAvatarHotspot.Retry,
        AiAvatarHotspot.ThumbsUp,
        AiAvatarHotspot.ThumbsDown,
        AiAvatarHotspot.Edit
    };

    private readonly IAiAvatarHotspotHost host;

    public AiAvatarHotspotController(IAiAvatarHotspotHost host)
    {
        this.host = host;
    }

    public AiAvatarHotspot? FocusedHotspot { get; private set; }

    public AiAvatarHotspot? HoveredHotspot { get; private set; }

    public bool IsHighlighted(AiAvatarHotspot hotspot) =>
        HoveredHotspot == hotspot || FocusedHotspot == hotspot;

    /// <summary>
    /// Returns NotApplicable for keys the caller should handle itself, and FocusReleased when Tab
    /// moves focus off the hotspots.
    /// </summary>
    public AiAvatarHotspotKeyOutcome ProcessCmdKey(Keys keyData)
    {
        // Drop focus if the focused hotspot is no longer available (e.g. action state changed).
        if (FocusedHotspot is { } focused && !host.IsHotspotAvailable(focused))
        {
            // A stale focus is cleared before the key is processed, so Tab restarts from the ends
            // and Enter or Space never activates a hidden hotspot.
            FocusedHotspot = null;
            host.Invalidate();
        }

        // Tab moves focus forward and Shift+Tab moves it backward through the available hotspots.
        if (keyData == Keys.Tab)
        {
            return AdvanceFocus(forward: true);
        }

        if (keyData == (Keys.Shift | Keys.Tab))
        {
            return AdvanceFocus(forward: false);
        }

        if (keyData == Keys.Enter || keyData == Keys.Space)
        {
            // With nothing focused, Enter and Space are left to the outer control.
            if (FocusedHotspot is not { } hotspot)
            {
                return AiAvatarHotspotKeyOutcome.NotApplicable;
            }

            host.Activate(hotspot);
            return AiAvatarHotspotKeyOutcome.Handled;
        }

        // Any other key, Escape included, is not handled here.
        return AiAvatarHotspotKeyOutcome.NotApplicable;
    }

    public bool TryHitTest(int x, int y, out AiAvatarHotspot hotspot)
    {
        // Tested in tab order, so where bounds overlap the earlier hotspot wins.
        foreach (var candidate in HotspotOrder)
        {
            if (!host.IsHotspotAvailable(candidate))
            {
                continue;
            }

            if (!host.TryGetHotspotBounds(candidate, out var bounds))
            {
                continue;
            }

            if (bounds.Contains(x, y))
            {
                hotspot = candidate;
                return true;
            }
        }

        // The out value is a placeholder when the method returns false and must not be used.
        hotspot = AiAvatarHotspot.Edit;
        return false;
    }

    /// <summary>
    /// Convenience for non-drag mouse clicks: hit-tests and activates if the cursor is over a
    /// hotspot, otherwise returns false and the caller should fall through to selection.
    /// </summary>
    public bool TryActivate(int x, int y)
    {
        if (!TryHitTest(x, y, out var hit))
        {
            return false;
        }

        host.Activate(hit);
        return true;
    }

    /// <summary>
    /// Updates the hovered hotspot from a cursor position. Triggers a redraw when the hover
    /// state actually changes.
    /// </summary>
    public void UpdateHover(int x, int y)
    {
        // Unavailable hotspots never count as hovered, because the hit test skips them.
        AiAvatarHotspot? next = TryHitTest(x, y, out var hit) ? hit : null;
        if (next == HoveredHotspot)
        {
            return;
        }

        HoveredHotspot = next;
        host.Invalidate();
    }

    public void ClearHover()
    {
        if (HoveredHotspot == null)
        {
            return;
        }

        HoveredHotspot = null;
        host.Invalidate();
    }

    /// <summary>
    /// No redraw is requested here, unlike the other state changes; the caller must repaint itself.
    /// </summary>
    public void Reset()
    {
        FocusedHotspot = null;
        HoveredHotspot = null;
    }

    private AiAvatarHotspotKeyOutcome AdvanceFocus(bool forward)
    {
        // Focus only moves among hotspots that are available right now, so a hidden hotspot is
        // skipped instead of stopping on it.
        var available = HotspotOrder.Where(host.IsHotspotAvailable).ToList();
        if (available.Count == 0)
        {
            return AiAvatarHotspotKeyOutcome.NotApplicable;
        }

        // A focused hotspot that is no longer in the list gives -1, so movement restarts from the
        // matching end.
        var currentIndex = FocusedHotspot is { } current
            ? available.IndexOf(current)
            : -1;

        // With nothing focused, Tab starts at the first hotspot and Shift+Tab at the last; with
        // four available, Tab from Edit gives index 4 and releases focus.
        var nextIndex = forward
            ? currentIndex + 1
            : currentIndex == -1 ? available.Count - 1 : currentIndex - 1;

        // Past the last/first hotspot releases focus and lets the outer control handle Tab as
        // normal keyboard navigation.
        if (nextIndex < 0 || nextIndex >= available.Count)
        {
            FocusedHotspot = null;
            host.Invalidate();
            return AiAvatarHotspotKeyOutcome.FocusReleased;
        }

        FocusedHotspot = available[nextIndex];
        host.Invalidate();
        return AiAvatarHotspotKeyOutcome.Handled;
    }
}
