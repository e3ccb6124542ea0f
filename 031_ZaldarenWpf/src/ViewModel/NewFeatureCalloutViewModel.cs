using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf.ViewModel
{
    /// <summary>
    /// The callout that introduces a new feature: shown while its feature is visible and until the
    /// user dismisses it, which is kept in the settings under EnvironmentSettingsName; each opening
    /// is reported once to analytics as a tooltip of TooltipName and TooltipCategory.
    /// </summary>
    public class NewFeatureCalloutViewModel : NewBadgeCalloutViewModel
    {
        private readonly Func<CalloutPositions, System.Drawing.Point> getOffset;
        protected readonly Func<bool> shouldShowFunc;
        private readonly ISettingPersistence settingPersistence;
        private readonly Action<string, IDictionary<string, object>> track;
        private bool tooltipTracked;

        public NewFeatureCalloutViewModel(
            Func<System.Windows.Forms.Form> mainformFunc,
            Func<CalloutPositions, System.Drawing.Point> getOffset,
            Func<bool> isVisible,
            ISettingPersistence settingPersistence,
            IStandardAnalytics analyticsCollector)
            : this(mainformFunc, getOffset, isVisible, settingPersistence, analyticsCollector == null ? null : analyticsCollector.Track)
        {
        }

        public NewFeatureCalloutViewModel(
            Func<System.Windows.Forms.Form> mainformFunc,
            Func<CalloutPositions, System.Drawing.Point> getOffset,
            Func<bool> isVisible,
            ISettingPersistence settingPersistence,
            IAnalytics analyticsCollector)
            : this(mainformFunc, getOffset, isVisible, settingPersistence, analyticsCollector == null ? null : analyticsCollector.Track)
        {
        }

        private NewFeatureCalloutViewModel(
            Func<System.Windows.Forms.Form> mainformFunc,
            Func<CalloutPositions, System.Drawing.Point> getOffset,
            Func<bool> isVisible,
            ISettingPersistence settingPersistence,
            Action<string, IDictionary<string, object>> track)
            : base(mainformFunc)
        {
            this.getOffset = getOffset;
            this.shouldShowFunc = isVisible;
            this.settingPersistence = settingPersistence;
            this.track = track;
        }

        /// <summary>The program's environment settings (their store is saved after a dismissal).</summary>
        protected static Zaldaren.Windows.Forms.IEnvironmentSettings EnvironmentSettings => Zaldaren.Windows.Forms.Instances.EnvironmentSettings;

        /// <summary>The settings key that records the callout as dismissed.</summary>
        public string EnvironmentSettingsName { get; set; }

        public string TooltipName { get; set; }

        public string TooltipCategory { get; set; }

        /// <summary>Whether the callout stays below its base location even near the screen's bottom.</summary>
        public bool AlwaysRenderBelow { get; set; }

        public override System.Drawing.Point Offset
        {
            get => getOffset?.Invoke(CalloutPosition) ?? base.Offset;
            set => base.Offset = value;
        }

        /// <summary>
        /// True while the feature is visible and the callout was not dismissed; setting false
        /// records the dismissal in the settings.
        /// </summary>
        protected override bool ShouldCalloutBeShown
        {
            get
            {
                if (shouldShowFunc != null && !shouldShowFunc())
                {
                    return false;
                }

                if (ShouldSuppressForLocalizationDemoFile())
                {
                    return false;
                }

                return string.IsNullOrEmpty(EnvironmentSettingsName) || settingPersistence == null
                    ? base.ShouldCalloutBeShown
                    : settingPersistence.GetSetting(EnvironmentSettingsName, true);
            }
            set
            {
                base.ShouldCalloutBeShown = value;
                if (!string.IsNullOrEmpty(EnvironmentSettingsName) && settingPersistence != null)
                {
                    settingPersistence.SetSetting(EnvironmentSettingsName, value);
                }
            }
        }

        /// <summary>
        /// Whether the callout keeps away while the localization demo project is open; the demo
        /// callouts show there and override this.
        /// </summary>
        protected virtual bool ShouldSuppressForLocalizationDemoFile() => false;

        protected virtual System.Windows.Window CreateCalloutWindow() => new NewFeatureCallout(this);

        protected override System.Windows.Window CreateCallout() => CreateCalloutWindow();

        protected override void OnCalloutShown()
        {
            if (tooltipTracked || track == null || string.IsNullOrEmpty(TooltipName))
            {
                return;
            }

            tooltipTracked = true;
            track("tooltip_shown", new Dictionary<string, object>
            {
                ["tooltip-name"] = TooltipName,
                ["tooltip-category"] = TooltipCategory ?? string.Empty
            });
        }

        /// <summary>
        /// The project changed: the open callout closes, and the callout waits for its base
        /// location and owner form again to show for the new project.
        /// </summary>
        public void CloseForProjectChange()
        {
            var window = hostWindow;
            if (window is null)
            {
                return;
            }

            window.Dispatcher.Invoke(window.Close);
            HostWindow = null;
            ResetTooltipTracking();
            UnsubscribeEvents();
            SubscribeEvents();
        }

        protected override void ResetTooltipTracking()
        {
            tooltipTracked = false;
        }
    }
}
