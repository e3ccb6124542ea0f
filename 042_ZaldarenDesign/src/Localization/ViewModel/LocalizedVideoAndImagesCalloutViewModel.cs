/*
 * View model for the combined video-and-images callout, whose visibility depends on two stored
 * settings instead of one. Its ShouldCalloutBeShown reads both keys and writes both at once, so
 * dismissing this callout records both as hidden. Placement and dismissal follow the same steps as
 * the single callouts. Placement queues a clamped move on the enabled main form; dismissal
 * persists the state, closes the host and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    internal class LocalizedVideoAndImagesCalloutViewModel : NewFeatureCalloutViewModel
    {
        /// <summary>
        /// Keeps the persistence passed to the constructor, because the overridden property needs
        /// it.
        /// </summary>
        private readonly ISettingPersistence localPersistenceRef;

        private readonly List<string> environmentSettingKeys;

        private bool HasCalloutHostInstance => hostWindow != null;

        /// <summary>
        /// Example: a video key of false and an unset images key give true &amp;&amp; (false
        /// &amp;&amp; true), so the callout is not shown. An unset key counts as true because of
        /// the default.
        /// </summary>
        protected override bool ShouldCalloutBeShown
        {
            get => shouldShowFunc.Invoke() && environmentSettingKeys.All(k => localPersistenceRef.GetSetting(k, true));
            set
            {
                // Each key gets the same value; a single key cannot be set on its own here.
                foreach (var k in environmentSettingKeys)
                {
                    localPersistenceRef.SetSetting(k, value);
                }
            }
        }

        public LocalizedVideoAndImagesCalloutViewModel(
            Func<Form> owner,
            Func<CalloutPositions, Point> offset,
            Func<bool> shouldShow,
            ISettingPersistence settingPersistence,
            IStandardAnalytics standardAnalytics)
            : base(owner, offset, shouldShow, settingPersistence, standardAnalytics)
        {
            // These are the same strings that the video and images owners assign as
            // EnvironmentSettingsName.
            environmentSettingKeys = [
                "CalloutWindowLocalizedVideo",
                "CalloutWindowLocalizedImages"
            ];
            this.localPersistenceRef = settingPersistence;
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
                    // Checked inside the queued action, because the owner or the host may be gone
                    // by the time it runs.
                    if (owner == null || !HasCalloutHostInstance)
                        return;

                    var screen = Screen.FromHandle(owner.Handle);

                    var loc = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
                    var desiredX = loc.X + Offset.X;
                    var desiredY = loc.Y + Offset.Y;

                    desiredX = Math.Max(screen.WorkingArea.Left, Math.Min(desiredX, (int)(screen.WorkingArea.Right - HostWindow.ActualWidth)));
                    desiredY = Math.Max(screen.WorkingArea.Top, Math.Min(desiredY, (int)(screen.WorkingArea.Bottom - HostWindow.ActualHeight)));

                    HostWindow.Left = desiredX;
                    HostWindow.Top = desiredY;
                }));
            }
        }

        public override void DismissCalloutWindow()
        {
            // Through the override, this writes false to both keys.
            ShouldCalloutBeShown = false;
            EnvironmentSettings.Store?.Save();

            if (!HasCalloutHostInstance)
                return;

            HostWindow.Dispatcher.Invoke(HostWindow.Close);
            HostWindow = null;

            ResetTooltipTracking();
            UnsubscribeEvents();
        }
    }
}
