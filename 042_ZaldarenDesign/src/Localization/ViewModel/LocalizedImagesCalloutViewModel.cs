/*
 * View model for the localized-images callout that moves its host window next to the anchor and
 * closes it on dismissal. UpdateLocation stops unless the callout should show and the base
 * location is ready, then queues the move on the main form when that form is enabled. Inside the
 * queued action, the anchor point plus offset is clamped to the working area of the owner's
 * screen. Dismissal stores the hidden state and saves settings before closing any open host
 * window.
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
namespace Zaldaren.Design.Localization.ViewModel
{
    internal class LocalizedImagesCalloutViewModel : NewFeatureCalloutViewModel
    {
        private bool HasCalloutHostInstance => hostWindow != null;

        public LocalizedImagesCalloutViewModel(
            Func<Form> owner, 
            Func<CalloutPositions, Point> offset, 
            Func<bool> shouldShow,
            ISettingPersistence settingPersistence,
            IStandardAnalytics standardAnalytics) 
            : base(owner, offset, shouldShow, settingPersistence, standardAnalytics)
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
                    // Owner or host window may be gone by the time the queued action runs.
                    if (owner == null || !HasCalloutHostInstance)
                        return;

                    var screen = Screen.FromHandle(owner.Handle);

                    var loc = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
                    var desiredX = loc.X + Offset.X;
                    var desiredY = loc.Y + Offset.Y;

                    // Clamp to visible/usable screen area (Working area excludes the taskbar)
                    desiredX = Math.Max(screen.WorkingArea.Left, Math.Min(desiredX, (int)(screen.WorkingArea.Right - HostWindow.ActualWidth)));
                    // The clamp keeps the whole host inside the area. X lies between Left and
                    // Right minus the host width, and Y between Top and Bottom minus its height.
                    desiredY = Math.Max(screen.WorkingArea.Top, Math.Min(desiredY, (int)(screen.WorkingArea.Bottom - HostWindow.ActualHeight)));

                    HostWindow.Left = desiredX;
                    HostWindow.Top = desiredY;
                }));
            }
        }

        public override void DismissCalloutWindow()
        {
            ShouldCalloutBeShown = false;
            EnvironmentSettings.Store?.Save();

            if (!HasCalloutHostInstance)
                return;

            // Close runs through the window's own dispatcher. The property is cleared afterwards,
            // so a repeated dismissal returns early at the check above.
            HostWindow.Dispatcher.Invoke(HostWindow.Close);
            HostWindow = null;

            ResetTooltipTracking();
            UnsubscribeEvents();
        }
    }

    
}
