/*
 * Backs the demo banner of the publish dialog with fixed header and body text and a contact-sales
 * button. The button label is held twice: localized for display, and in the invariant culture for
 * analytics, so tracked events carry the same text in any UI language. A click builds one
 * parameter set that names this banner as the source. That set is used both for the tracked
 * destination URL and for the link that is opened, and the event is recorded before the link
 * opens.
 */
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Wpf;
using Autofac;
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Localization.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;
internal sealed class LocalizationDemoPublishHeaderControlViewModel : NotifyPropertyChangedSource
{
    public ICommand TrialCommand { get; }

    public string HeaderText => Resources.LocalizationDemoPublishHeaderTitle;

    public string BodyText => Resources.LocalizationDemoPublishHeaderBody;

    public string ButtonText { get; }

    public string ButtonTextInvariant { get; }

    public Guid BannerInstanceId { get; }

    public LocalizationDemoPublishHeaderControlViewModel(Guid bannerInstanceId)
    {
        BannerInstanceId = bannerInstanceId;
        ButtonText = Resources.LocalizationDemoPublishHeaderContactSalesButton;
        // Uses the same resource key as ButtonText, but reads it through InvariantCulture rather
        // than the current UI culture.
        ButtonTextInvariant = Resources.ResourceManager.GetString("LocalizationDemoPublishHeaderContactSalesButton", System.Globalization.CultureInfo.InvariantCulture)!;

        TrialCommand = new Command(() =>
        {
            var parameters = new Dictionary<string, string>
            {
                { "sent_from", "storyline_demo_banner" }
            };

            // If InProductContent is null, the event is still tracked with a null destination, and
            // the next line then opens nothing.
            TrackBannerButtonClicked("contact_sales", ButtonTextInvariant, Zaldaren.Instances.InProductContent?.GetUrl(InProductContentId.ContactSales, parameters));

            Zaldaren.Instances.InProductContent?.OpenHelpLink(InProductContentId.ContactSales, parameters);
        });
    }

    private void TrackBannerButtonClicked(string button, string ctaText, string destination)
    {
        ContainerFactoryBase.Container.Resolve<IStandardAnalytics>().Track("CTA Clicked", new Dictionary<string, object>
        {
            { "cta_instance_id", BannerInstanceId.ToString() },
            { "cta_location", "publish_dialog_banner" },
            { "cta_type", "button" },
            { "cta_text", ctaText },
            { "cta_button", button },
            { "cta_destination", destination }
        });
    }
}
