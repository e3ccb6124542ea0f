/*
 * Provides the texts, learn-more command and analytics of a banner about localization credit
 * usage. The texts come from resources, with invariant-culture copies kept for analytics. The
 * first TrackImpression call reports a CTA Shown event and sets the BannerNovaCreditsUsage setting
 * to false. The learn-more command reports a CTA Clicked event that includes the credit status,
 * then opens the usage help link.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.Design.Localization.ViewModel;

public class NovaCreditsUsageBannerViewModel
{
    private const string SentFrom = "storyline_nova_credits_usage_banner";

    private readonly NovaCreditGateResult gateResult;
    private readonly IStandardAnalytics standardAnalytics;
    private readonly ISettingPersistence settingPersistence;
    private readonly string titleTextInvariant;
    private readonly string learnMoreTextInvariant;
    private bool impressionTracked;

    public NovaCreditsUsageBannerViewModel(
        Guid bannerInstanceId,
        NovaCreditGateResult gateResult,
        IStandardAnalytics standardAnalytics,
        ISettingPersistence settingPersistence)
    {
        this.gateResult = gateResult;
        this.standardAnalytics = standardAnalytics;
        this.settingPersistence = settingPersistence;
        BannerInstanceId = bannerInstanceId;
        TitleText = Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsUsageTitle;
        titleTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsUsageTitle),
            CultureInfo.InvariantCulture);
        BodyText = Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsUsageBody;
        LearnMoreText = Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLearnMore;
        learnMoreTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLearnMore),
            CultureInfo.InvariantCulture);
        LearnMoreCommand = new Zaldaren.Wpf.Command(OpenLearnMore);
    }

    public Guid BannerInstanceId { get; }

    public NovaCreditStatus Status => gateResult.Status.Status;

    public bool StatusWasFetched => gateResult.Status.WasFetched;

    public string TitleText { get; }

    public string BodyText { get; }

    public string LearnMoreText { get; }

    public ICommand LearnMoreCommand { get; }

    public void TrackImpression()
    {
        if (impressionTracked)
        {
            return;
        }

        // Set before tracking, so repeated calls on the same instance never report twice.
        impressionTracked = true;
        standardAnalytics.Track(
            "CTA Shown",
            new Dictionary<string, object>
            {
                ["cta_instance_id"] = BannerInstanceId.ToString(),
                ["cta_location"] = "nova_credits_usage_banner",
                ["cta_text"] = titleTextInvariant,
                ["nova_credit_status"] = Status.GetApiString(),
                ["nova_credit_status_was_fetched"] = StatusWasFetched
            });
        // The setting is cleared only on the first impression of an instance.
        settingPersistence.SetSetting("BannerNovaCreditsUsage", false);
    }

    private void OpenLearnMore()
    {
        var eventProperties = new Dictionary<string, string> { ["sent_from"] = SentFrom };
        // Null when no in-product content service is set. In that case the click is tracked
        // without a destination and nothing opens.
        var destination = Zaldaren.Instances.InProductContent?
            .GetUrl(InProductContentId.NovaCreditsUsageLearnMoreLink, eventProperties);
        // Unlike the credit banner's click events, these carry the credit status and whether it
        // was fetched.
        IDictionary<string, object> properties = new Dictionary<string, object>
        {
            ["cta_instance_id"] = BannerInstanceId.ToString(),
            ["cta_location"] = "nova_credits_usage_banner",
            ["cta_type"] = "button",
            ["cta_text"] = learnMoreTextInvariant,
            ["cta_button"] = "learn_more",
            ["nova_credit_status"] = Status.GetApiString(),
            ["nova_credit_status_was_fetched"] = StatusWasFetched
        };

        // cta_destination is added, on a copy of the properties, only when a URL exists.
        if (destination is not null)
        {
            var extended = new Dictionary<string, object>(properties) { ["cta_destination"] = destination };
            standardAnalytics.Track("CTA Clicked", extended);
        }
        else
        {
            standardAnalytics.Track("CTA Clicked", properties);
        }

        Zaldaren.Instances.InProductContent?.OpenHelpLink(InProductContentId.NovaCreditsUsageLearnMoreLink, eventProperties);
    }
}
