/*
 * Creates the Video Translation callout view model for a tab control and keeps it tied to that
 * control and to the open project. The callout's anchor can only be set once the tab control has a
 * window handle, so it is set right away or from a one-time HandleCreated handler. A subscription
 * to project-closed messages asks the callout to close. The callout is offered only while the
 * video translation feature is available and the current project is multi-language. Dispose
 * removes the handler, ends the subscription and disposes the callout.
 */
#nullable enable

using System.Drawing;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Localization.ViewModel;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.Icons;
using Zaldaren.Wpf.ViewModel;
using System;

namespace Zaldaren.Design.Localization;

/// <summary>
/// Owns the lifecycle of the Video Translation callout: show trigger, anchoring, and teardown.
/// </summary>
public sealed class VideoTranslationCalloutOwner : IDisposable
{
    private readonly CustomTabControl tabControl;
    private readonly VideoTranslationCalloutViewModel callout;
    private readonly IDisposable projectClosedSubscription;

    public VideoTranslationCalloutOwner(CustomTabControl tabCtrl)
    {
        tabControl = tabCtrl;
        callout = CreateCallout();

        // Without a handle the location component cannot anchor to the tab, so wiring waits for
        // HandleCreated.
        if (tabControl.IsHandleCreated)
            WireAnchor();
        else
            tabControl.HandleCreated += OnTabControlHandleCreated;

        // When the project closes, dismiss the callout.
        projectClosedSubscription = ApplicationDispatcher.Messages
            .ObserveOnCurrent<ProjectFileBase<IProject>.Messages.Closed>()
            .Subscribe(_ => callout.CloseForProjectChange());

    }

    private void OnTabControlHandleCreated(object? sender, EventArgs e)
    {
        // Unsubscribing first keeps the anchor from being rebuilt if the handle is later
        // recreated.
        tabControl.HandleCreated -= OnTabControlHandleCreated;
        WireAnchor();
    }

    private void WireAnchor()
    {
        callout.BaseLocationComponent = new FirstSlideTabCalloutLocationComponent(tabControl);
    }

    private VideoTranslationCalloutViewModel CreateCallout()
    {
        var settings = ContainerFactoryBase.Container.Resolve<ISettingPersistence>();
        var analytics = ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();

        // The owner falls back to the main form when the tab control is not on a form yet; the
        // offset function always returns Point.Empty, so the location component alone decides
        // placement.
        var vm = new VideoTranslationCalloutViewModel(
            () => tabControl.FindForm() ?? MainFormBase.Current,
            _ => Point.Empty,
            CalloutShouldShow,
            settings,
            analytics)
        {
            Pages =
            [
                new CalloutPage(Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage1Title, Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage1Content),
                new CalloutPage(Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage2Title, Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage2Content, _ => InProductContent.OpenHelpLink(InProductContentId.LocalizationVideoTranslation)),
                new CalloutPage(Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage3Title, Zaldaren.Design.Properties.Resources.CalloutVideoTranslationPage3Content),
            ],
            EnvironmentSettingsName = "CalloutWindowVideoTranslation",
            TooltipName = "video_translation_callout",
            TooltipCategory = "new_feature",
            BadgeType = FeatureBadgeType.New,
            CalloutPosition = Enums.CalloutPositions.AboveWidth,
        };

        return vm;

        // Read each time the callout asks, so a project opened or closed later changes the answer;
        // a missing project counts as not multi-language.
        bool CalloutShouldShow() =>
            Features.LocalizationVideoTranslation.IsAvailable() &&
            ProjectProvider.Current?.IsMultiLanguageProject == true;
    }

    /// <summary>
    /// Releases event subscriptions and disposes the callout.
    /// </summary>
    public void Dispose()
    {
        // Removing a handler that was never added or was already removed has no effect, so this is
        // fine in both anchoring paths.
        tabControl.HandleCreated -= OnTabControlHandleCreated;
        projectClosedSubscription.Dispose();
        callout.Dispose();
    }
}
