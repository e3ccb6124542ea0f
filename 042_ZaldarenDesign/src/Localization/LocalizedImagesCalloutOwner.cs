/*
 * Builds the localized-images new-feature callout and keeps it tied to a tab control while this
 * object lives. The constructor creates the view model first, then anchors it to the first slide
 * tab either at once, when the control already has a window handle, or on the first HandleCreated
 * event. A subscription to project Closed messages tells the callout to close for the project
 * change. Dispose undoes all three: the pending handler, the subscription and the callout itself.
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
    public sealed class LocalizedImagesCalloutOwner : IDisposable
    {
        private readonly CustomTabControl tabControl;
        private readonly LocalizedImagesCalloutViewModel callout;
        private readonly IDisposable projectClosedSubscription;

        public LocalizedImagesCalloutOwner(CustomTabControl tabCtrl)
        {
            this.tabControl = tabCtrl;
            this.callout = CreateCallout();

            // Anchoring waits for the window handle; the HandleCreated handler is the deferred
            // path for a control that has no handle yet.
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
            // Detaching before wiring means a recreated handle does not assign the anchor a second
            // time.
            tabControl.HandleCreated -= OnTabControlHandleCreated;
            WireAnchor();
        }

        private void WireAnchor()
        {
            callout.BaseLocationComponent = new FirstSlideTabCalloutLocationComponent(tabControl);
        }

        private LocalizedImagesCalloutViewModel CreateCallout()
        {
            var settings = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISettingPersistence>();
            var analytics = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();

            // The owner falls back to the main form when the tab control is not on a form, and the
            // offset is zero for every position. The show test compares with true so that a null
            // current project counts as not shown.
            return new LocalizedImagesCalloutViewModel(
                () => tabControl.FindForm() ?? MainFormBase.Current,
                _ => Point.Empty,
                () => FeatureExtensions.IsAvailable(Features.LocalizationImage)
                    && ProjectProvider.Current?.IsMultiLanguageProject == true,
                settings,
                analytics)
            {
                Title = Zaldaren.Design.Properties.Resources.CalloutLocalizedImagesTitle,
                Content = Zaldaren.Design.Properties.Resources.CalloutLocalizedImagesContent,
                EnvironmentSettingsName = "CalloutWindowLocalizedImages",
                TooltipName = "localized_images_callout",
                TooltipCategory = "new_feature",
                BadgeType = FeatureBadgeType.New,
                CalloutPosition = CalloutPositions.BottomRight
            };
        }

        public void Dispose()
        {
            // Removing the handler does nothing when it was never attached or was already removed.
            tabControl.HandleCreated -= OnTabControlHandleCreated;
            projectClosedSubscription.Dispose();
            callout.Dispose();
        }
    }

}
