/*
 * Publish-dialog header for the translation demo call to action. It always asks to be shown, 70
 * units high on a fixed light background. Each instance gets a new banner instance id. On Loaded
 * it records a "CTA Shown" analytics event with that id, the banner location and the invariant
 * button text. Publish close and publishing-state changes are ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Localization.View;

/// <summary>
/// Interaction logic for LocalizationDemoPublishHeaderControl.xaml; hosts the translation demo CTA header in publish.
/// </summary>
public partial class LocalizationDemoPublishHeaderControl : PublishHeaderControl
{
    public override bool ShouldShow => true;

    public override int DesiredHeight => 70;

    public override Color BackgroundColor => ColorTranslator.FromHtml("#FFFAF0");

    public LocalizationDemoPublishHeaderControl()
    {
        InitializeComponent();

        var viewModel = new LocalizationDemoPublishHeaderControlViewModel(Guid.NewGuid());
        DataContext = viewModel;

        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // The cast relies on DataContext still being the view model set in the constructor.
        var viewModel = (LocalizationDemoPublishHeaderControlViewModel)DataContext;
        var analytics = ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();
        analytics.Track("CTA Shown", new Dictionary<string, object>
        {
            { "cta_instance_id", viewModel.BannerInstanceId.ToString() },
            { "cta_location", "publish_dialog_banner" },
            { "cta_text", viewModel.ButtonTextInvariant }
        });
    }

    public override void NotifyPublishClosed()
    {
    }

    public override void NotifyPublishingChanged(bool isPublishing)
    {
    }
}
