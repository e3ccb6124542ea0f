/*
 * Ribbon command for inserting AI avatars that also owns two lazily created UI helpers: a
 * diagnostic popup with the simulation menus and a new-feature callout. OnUpdate shows it whenever
 * avatars are available and enables it only while a slide is edited and the insertion policy
 * allows another avatar. The tooltip title follows the same policy. Dispose sets a flag first so
 * that reading Callout during teardown builds no new callout, then releases both helpers before
 * the base class.
 */
#nullable enable

using System.Drawing;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Ai.Avatars;
using Zaldaren.Wpf.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Properties;
using static Zaldaren.Configuration.ContainerFactoryBase;

namespace ElbeLia.Commands.AiAvatars
{
    using Resources = ElbeLia.Properties.Resources;

    public sealed class RibbonInsertAiAvatarsCommand : AiAvatarsCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// X component of the point returned by the callout's offset delegate; the Y offset is
        /// always zero.
        /// </summary>
        private const int CalloutHorizontalOffset = -30;
        /// <summary>
        /// Passed to the callout view model as its EnvironmentSettingsName.
        /// </summary>
        private const string CalloutWindowInsertAiAvatars = "CalloutWindowInsertAiAvatars";

        private AiAvatarsRibbonPopup? popup;
        private ICallout? callout;
        private bool isDisposing;

        public override string Text => Resources.AiAvatarsCommandText;

        public override string ToolTipTitle => AiAvatarInsertionPolicy.CanInsertNewAvatar(Project)
            ? Resources.AiAvatarsCommandToolTipTitle
            : Resources.AiAvatarsCommandToolTipDisabled;

        public RibbonInsertAiAvatarsCommand()
        {
            Events = Zaldaren.Design.Commands.ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.AddLearningResource);
        }

        public override ICallout? Callout
        {
            // While disposing, the getter returns the field as it is, possibly null, instead of
            // creating a callout.
            get => isDisposing
                ? callout
                : callout ??= CreateCallout();
            set => callout = value;
        }

        public IRibbonPopup? Popup
            => Features.DiagnosticCommands.IsAvailable()
                ? popup ??= new AiAvatarsRibbonPopup()
                : null;

        protected override void OnUpdate()
        {
            Visible = AiAvatarsAvailable;
            Enabled = Visible && EditingSlide && AiAvatarInsertionPolicy.CanInsertNewAvatar(Project);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set before anything is released, so any Callout read from this point on returns
                // the field rather than creating a new callout.
                isDisposing = true;
                popup?.Dispose();
                popup = null;

                callout?.Dispose();
                callout = null;
            }

            base.Dispose(disposing);
        }

        private static NewFeatureCalloutViewModel CreateCallout()
        {
            var analytics = Container.Resolve<IStandardAnalytics>();
            var localizationDemoFileProvider = Container.Resolve<ILocalizationDemoFileProvider>();
            // The isVisible delegate hides the callout while the avatar feature is off or the
            // current project is the localization demo file; the resolved demo file provider is
            // captured by that closure.
            var calloutViewModel = new NewFeatureCalloutViewModel(
                mainformFunc: () => MainFormBase.Current,
                getOffset: _ => new Point(CalloutHorizontalOffset, 0),
                isVisible: () => Features.AiAvatarsAvailable.IsAvailable()
                    && localizationDemoFileProvider.IsCurrentProjectDemoFile() is false,
                settingPersistence: Container.Resolve<ISettingPersistence>(),
                analyticsCollector: analytics)
            {
                Content = Resources.AiAvatarsCalloutDescription,
                Title = Resources.AiAvatarsCalloutTitle,
                EnvironmentSettingsName = CalloutWindowInsertAiAvatars,
                TooltipName = "ai_avatars_callout",
                TooltipCategory = "new_feature",
                BadgeType = FeatureBadgeType.New,
                AlwaysRenderBelow = true,
            };
            return calloutViewModel;
        }
    }
}
