/*
 * Specializes a paged new-feature callout for video translation. It uses a fixed-width card
 * window, keeps the window clamped to the screen, and persists settings on dismissal. Positioning
 * runs on the host form's UI thread, and only when the callout should show and its base location
 * is ready.
 */
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.ViewModel;
using Point = System.Drawing.Point;
using Window = System.Windows.Window;
using System;

namespace Zaldaren.Design.Localization.ViewModel;

internal class VideoTranslationCalloutViewModel(
    Func<Form?> owner,
    Func<CalloutPositions, Point> offset,
    Func<bool> shouldShow,
    ISettingPersistence settingPersistence,
    IStandardAnalytics standardAnalytics)
    : PagedNewFeatureCalloutViewModel(
        owner,
        offset,
        shouldShow,
        settingPersistence,
        standardAnalytics)
{
    private const double CardWidth = 240;
    private const double CardMinHeight = 127;
    private const double CardMargin = 10;

    private bool HasCalloutHostInstance => hostWindow is not null;

    protected override Window CreateCallout()
    {
        var window = base.CreateCallout();
        // The width is pinned to the card plus a margin on each side: 240 + 2 × 10 = 260. The
        // height may grow from a minimum of 127 + 20 = 147.
        window.MinWidth = CardWidth + 2 * CardMargin;
        window.MaxWidth = CardWidth + 2 * CardMargin;
        window.MinHeight = CardMinHeight + 2 * CardMargin;
        return window;
    }

    public override void UpdateLocation(object sender, EventArgs e)
    {
        if (!ShouldCalloutBeShown || !IsBaseLocationSatisfiedForShowAndLayout())
        {
            return;
        }

        var baseLocationComponent = BaseLocationComponent;
        var hostForm = MainFormBase.Current;
        // No repositioning happens while the main form is missing or disabled.
        if (hostForm is { Enabled: true })
        {
            hostForm.BeginInvoke(() =>
            {
                var form = Owner;
                if (form is null || HostWindow is null)
                {
                    return;
                }

                // Owner and HostWindow are re-read inside the queued call, because either may be
                // gone by the time it runs.
                var screen = Screen.FromHandle(form.Handle);
                var point = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
                var left = point.X + Offset.X;
                var top = point.Y + Offset.Y;

                // Clamps the window into the working area of the owner's screen; when the window
                // is larger than that area, the left and top edges win. For example, with a right
                // edge of 1920, a width of 260 and a wanted left of 1800, the result is min(1800,
                // 1660) = 1660.
                left = Math.Max(screen.WorkingArea.Left, Math.Min(left, (int)(screen.WorkingArea.Right - HostWindow.ActualWidth)));
                top = Math.Max(screen.WorkingArea.Top, Math.Min(top, (int)(screen.WorkingArea.Bottom - HostWindow.ActualHeight)));

                HostWindow.Left = left;
                HostWindow.Top = top;
            });
        }
    }

    public override void DismissCalloutWindow()
    {
        // The flag is cleared and the environment settings are saved before the window check, so
        // this happens even when no callout window exists.
        ShouldCalloutBeShown = false;
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.Store?.Save();
        if (!HasCalloutHostInstance)
        {
            return;
        }

        // Closed on its own dispatcher thread and then released, before tooltip tracking is reset
        // and event subscriptions are removed.
        HostWindow.Dispatcher.Invoke(HostWindow.Close);
        HostWindow = null;

        ResetTooltipTracking();

        UnsubscribeEvents();
    }
}
