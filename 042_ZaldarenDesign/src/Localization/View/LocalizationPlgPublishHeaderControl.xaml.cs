/*
 * Publish-dialog header for the translation workflow call to action. It is 70 units high on a
 * fixed light background. Each instance gets a new banner instance id, which is sent in a "CTA
 * Shown" analytics event on Loaded. Unlike the demo header, it hides for review targets. It does
 * this both when asked up front and when the dialog switches targets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Localization.View;

/// <summary>
/// Interaction logic for LocalizationPlgPublishHeaderControl.xaml; hosts the translation workflow CTA header in publish.
/// </summary>
public partial class LocalizationPlgPublishHeaderControl : PublishHeaderControl
{
    public override bool ShouldShow => true;

    public override int DesiredHeight => 70;

    public override Color BackgroundColor => ColorTranslator.FromHtml("#FFFAF0");

    public LocalizationPlgPublishHeaderControl()
    {
        InitializeComponent();

        var viewModel = new LocalizationPlgPublishHeaderControlViewModel(Guid.NewGuid());
        DataContext = viewModel;

        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // The cast relies on DataContext still being the view model assigned in the constructor.
        var viewModel = (LocalizationPlgPublishHeaderControlViewModel)DataContext;
        var analytics = ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();
        analytics.Track("CTA Shown", new Dictionary<string, object>
        {
            { "cta_instance_id", viewModel.BannerInstanceId.ToString() },
            { "cta_location", "publish_dialog_banner" },
            { "cta_text", viewModel.ButtonTextInvariant }
        });
    }

    /// <summary>
    /// Lets the host skip the header for review targets before it is shown.
    /// </summary>
    public override bool ShouldHideForTarget(IPublishTarget target) => target is ReviewTargetContext;

    /// <summary>
    /// Mirrors ShouldHideForTarget for live target switches: a review target requests hiding, and
    /// any other target requests showing. Switching back from review therefore brings the header
    /// back.
    /// </summary>
    public override void NotifyTargetChanged(IPublishTarget target)
    {
        if (target is ReviewTargetContext)
        {
            NotifyHideRequested();
        }
        else
        {
            NotifyShowRequested();
        }
    }

    public override void NotifyPublishClosed()
    {
    }

    public override void NotifyPublishingChanged(bool isPublishing)
    {
    }
}
