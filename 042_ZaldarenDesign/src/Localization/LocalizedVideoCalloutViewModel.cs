/*
 * View model for the localized-video callout that places its host window near the anchor and
 * closes it on dismissal. UpdateLocation returns early unless the callout should show and the base
 * location is ready. It then queues the placement on the enabled main form, clamping the anchor
 * point plus offset to the owner's screen working area. DismissCalloutWindow stores the hidden
 * state and saves settings before closing any host window.
 */
using System;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Wpf.ViewModel;
using System.Windows;
using System.Windows.Forms;
using Zaldaren.Enums;
using Point = System.Drawing.Point;
using Zaldaren.ApplicationDispatcher;
namespace Zaldaren.Design.Localization
{
    public sealed class LocalizedVideoCalloutViewModel : NewFeatureCalloutViewModel
    {
        /// <summary>
        /// True while a host window exists. Dismissal uses it to skip closing when no window was
        /// opened.
        /// </summary>
        private bool HasCalloutHostInstance => hostWindow != null;

        public LocalizedVideoCalloutViewModel(Func<Form> owner, Func<CalloutPositions, Point> offset, Func<bool> shouldShow, ISettingPersistence settingPersistence, IStandardAnalytics standardAnalytics)
            :base (owner, offset, shouldShow, settingPersistence, standardAnalytics)
        {
        }

        public override void UpdateLocation(object sender, EventArgs e)
        {
            if (!ShouldCalloutBeShown || !IsBaseLocationSatisfiedForShowAndLayout())
                return;

            var _ = BaseLocationComponent;

            var instance = MainFormBase.Current;
            if (instance is { Enabled: true })
            {
                instance.BeginInvoke(new Action(() =>
                {
                    var owner = Owner;
                    // Both are read inside the queued action rather than before it, so a window
                    // closed in the meantime is caught by the null check.
                    var host = HostWindow;
                    // The owner or host window can disappear between queueing and running.
                    if (owner == null || host == null)
                        return;

                    var screen = Screen.FromHandle(owner.Handle);

                    var loc = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
                    var desiredX = loc.X + Offset.X;
                    var desiredY = loc.Y + Offset.Y;

                    // Clamp to visible/usable screen area (Working area excludes the taskbar)
                    desiredX = Math.Max(screen.WorkingArea.Left, Math.Min(desiredX, (int)(screen.WorkingArea.Right - host.ActualWidth)));
                    // Example: with a working area from 0 to 1920 and a host 300 wide, the right
                    // limit is 1620. A desired X of 1800 becomes 1620, and -20 becomes 0. A host
                    // wider than the area ends at the left edge, because Max runs last.
                    desiredY = Math.Max(screen.WorkingArea.Top, Math.Min(desiredY, (int)(screen.WorkingArea.Bottom - host.ActualHeight)));

                    host.Left = desiredX;
                    host.Top = desiredY;
                }));
            }
        }

        public override void DismissCalloutWindow()
        {
            ShouldCalloutBeShown = false;
            EnvironmentSettings.Store?.Save();

            if (!HasCalloutHostInstance)
                return;

            // Close runs on the window's own dispatcher. The property is then cleared, so a
            // repeated dismissal stops at the check above.
            HostWindow.Dispatcher.Invoke(HostWindow.Close);
            HostWindow = null;

            ResetTooltipTracking();
            UnsubscribeEvents();
        }
    }
}
