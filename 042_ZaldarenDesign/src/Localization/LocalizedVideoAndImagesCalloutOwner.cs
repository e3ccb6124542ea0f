/*
 * Builds the combined localized video-and-images callout and keeps it anchored to the first slide
 * tab of a tab control. Construction creates the view model, then assigns its anchor at once if
 * the control's handle exists, or on the first HandleCreated event otherwise. Project Closed
 * messages close the callout for the project change. Dispose detaches the handler, ends that
 * subscription and disposes the callout. Unlike the separate video and images owners, it sets no
 * settings name, tooltip name or tooltip category on the view model.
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
    /// <summary>
    /// Owns the lifecycle of the LocalizedVideoAndImagesCalloutViewModel and its anchor
    /// on the first slide tab of the <see cref="CustomTabControl"/>.
    /// Gates on project multi-language + Features.LocalizationImage availability.
    /// </summary>
    public sealed class LocalizedVideoAndImagesCalloutOwner : IDisposable
    {
        private readonly CustomTabControl tabControl;
        private readonly LocalizedVideoAndImagesCalloutViewModel callout;
        private readonly IDisposable projectClosedSubscription;

        public LocalizedVideoAndImagesCalloutOwner(CustomTabControl tabCtrl)
        {
            tabControl = tabCtrl;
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
            // The handler is unhooked at once, so the anchor is assigned a single time.
            tabControl.HandleCreated -= OnTabControlHandleCreated;
            WireAnchor();
        }

        private void WireAnchor()
        {
            callout.BaseLocationComponent = new FirstSlideTabCalloutLocationComponent(tabControl);
        }

        /// <summary>
        /// Evaluated on each call, so the answer follows the current project. A null project gives
        /// false without reaching the feature check.
        /// </summary>
        private static bool ShouldShowCallout()
        {
            var project = ProjectProvider.Current;
            return (project?.IsMultiLanguageProject ?? false)
                   && FeatureExtensions.IsAvailable(Features.LocalizationImage);
        }

        private LocalizedVideoAndImagesCalloutViewModel CreateCallout()
        {
            var settings = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISettingPersistence>();
            var analytics = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();

            // The static method is passed as the show condition. The view model combines it with
            // two stored settings of its own.
            return new LocalizedVideoAndImagesCalloutViewModel(
                () => tabControl.FindForm() ?? MainFormBase.Current,
                _ => Point.Empty,
                ShouldShowCallout,
                settings,
                analytics)
            {
                Title = Zaldaren.Design.Properties.Resources.CalloutLocalizedVideoAndImagesTitle,
                Content = Zaldaren.Design.Properties.Resources.CalloutLocalizedVideoAndImagesContent,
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
