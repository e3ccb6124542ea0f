/*
 * Builds the localized-video new-feature callout and ties it to the first slide tab of a tab
 * control. The constructor creates the view model, then anchors it right away when the control has
 * a window handle, or on its first HandleCreated event otherwise. A subscription to project Closed
 * messages asks the callout to close for the project change. Dispose releases the handler, the
 * subscription and the callout. Its show condition checks only for a multi-language project, with
 * no feature availability test.
 */
using Zaldaren.Design.Controls;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Wpf.ViewModel;
using System.Reactive.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.ApplicationDispatcher;
using System;
using System.Drawing;

namespace Zaldaren.Design.Localization
{
    public sealed class LocalizedVideoCalloutOwner : IDisposable
    {
        private readonly CustomTabControl tabControl;
        private readonly LocalizedVideoCalloutViewModel callout;
        private readonly IDisposable projectClosedSubscription;

        public LocalizedVideoCalloutOwner(CustomTabControl tabControl)
        {
            // The parameter shares the field's name, so the field is reached through this.
            this.tabControl = tabControl;

            callout = CreateCallout();

            if (tabControl.IsHandleCreated)
            {
                WireAnchor();
            }
            else
            {
                tabControl.HandleCreated += OnTabControlHandleCreated;
            }

            projectClosedSubscription = Messages.ObserveOnCurrent<ProjectFileBase<IProject>.Messages.Closed>()
                .Subscribe(_ => callout.CloseForProjectChange());
        }

        private void OnTabControlHandleCreated(object sender, EventArgs e)
        {
            // Detached before wiring, so a later handle recreation leaves the anchor assigned only
            // once.
            tabControl.HandleCreated -= OnTabControlHandleCreated;
            WireAnchor();
        }

        private void WireAnchor()
        {
            callout.BaseLocationComponent = new FirstSlideTabCalloutLocationComponent(tabControl);
        }

        private LocalizedVideoCalloutViewModel CreateCallout()
        {
            var settings = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISettingPersistence>();
            var analytics = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();

            return new LocalizedVideoCalloutViewModel(
                () => tabControl.FindForm() ?? MainFormBase.Current,
                _ => Point.Empty,
                () =>
                {
                    // A null current project yields false through the null-coalescing default.
                    var project = ProjectProvider.Current;
                    return project?.IsMultiLanguageProject ?? false;
                },
                settings,
                analytics)
            {
                // Besides the settings name and tooltip fields, this callout also gets an
                // in-product content id and a learn-more label.
                Title = Zaldaren.Design.Properties.Resources.CalloutLocalizedVideoTitle,
                Content = Zaldaren.Design.Properties.Resources.CalloutLocalizedVideoContent,
                EnvironmentSettingsName = "CalloutWindowLocalizedVideo",
                TooltipName = "localized_video_callout",
                TooltipCategory = "new_feature",
                BadgeType = FeatureBadgeType.New,
                InProductContentId = InProductContentId.LocalizedVideoCallout,
                LearnMoreLabelText = Zaldaren.Design.Properties.Resources.HowItWorks,
                CalloutPosition = CalloutPositions.BottomRight
            };
        }

        public void Dispose()
        {
            tabControl.HandleCreated -= OnTabControlHandleCreated;
            projectClosedSubscription.Dispose();
            callout.Dispose();
        }
    }
}
