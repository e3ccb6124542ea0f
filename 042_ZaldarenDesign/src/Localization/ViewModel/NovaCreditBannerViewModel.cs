/*
 * Builds the texts, actions and analytics of a banner shown when localization credits run low or
 * run out. The constructor fixes every text from the gate decision and from whether the user
 * counts as a team admin, and chooses which content link the main button opens. It also keeps
 * invariant-culture copies of the texts, so analytics events don't vary with the UI language. The
 * commands then open content or dismiss the banner. Each reports a CTA Clicked event under the
 * same instance id that TrackImpression reports once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.Design.Localization.ViewModel;

public class NovaCreditBannerViewModel : NotifyPropertyChangedSource
{
    private const string SentFrom = "storyline_nova_credit_banner";

    private readonly NovaCreditGateResult gateResult;
    private readonly IStandardAnalytics standardAnalytics;
    private readonly ILocalizationTestOverrideRegistry overrideRegistry;
    private readonly InProductContentId actionContentId;
    private readonly string actionButton;
    private readonly string actionTextInvariant;
    private readonly string learnMoreTextInvariant;
    private readonly string dismissTextInvariant;
    private bool isDismissed;
    private bool impressionTracked;

    public NovaCreditBannerViewModel(
        Guid bannerInstanceId,
        NovaCreditGateResult gateResult,
        IStandardAnalytics standardAnalytics,
        ISession? session,
        ILocalizationTestOverrideRegistry overrideRegistry)
    {
        this.gateResult = gateResult;
        this.standardAnalytics = standardAnalytics;
        this.overrideRegistry = overrideRegistry;
        BannerInstanceId = bannerInstanceId;

        // A test override, when the feature allows it and the registry holds one, takes precedence
        // over the session. With neither, a missing session counts as not an admin.
        var isTeamAdmin = GetTeamAdminOverride() ?? session?.IsTeamAdmin == true;
        var isBlocked = gateResult.Decision == NovaCreditGateDecision.Blocked;
        // Only Blocked shows the out-of-credits texts. Proceed and ProceedWithNotice both get the
        // low-credits texts.
        var headerTextKey = isBlocked
            ? nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsOutTitle)
            : nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLowTitle);
        HeaderText = isBlocked
            ? Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsOutTitle
            : Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLowTitle;
        HeaderTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            headerTextKey,
            CultureInfo.InvariantCulture);
        BodyText = isBlocked
            ? isTeamAdmin
                ? Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsOutDualRoleBody
                : Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsOutBody
            : isTeamAdmin
                ? Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLowDualRoleBody
                : Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLowBody;

        var isTrial = session?.SubscriptionState == SubscriptionState.ActiveTrial;

        string actionTextKey;
        // Non-admins get a learn-more action, admins on an active trial get purchase, and other
        // admins get contact sales. For example, an admin in ActiveTrial with ProceedWithNotice
        // sees the low title, the dual-role low body, a purchase button and the learn-more link.
        if (!isTeamAdmin)
        {
            actionContentId = InProductContentId.NovaCreditsLearnMoreLink;
            actionButton = "learn_more";
            actionTextKey = nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLearnMore);
        }
        else if (isTrial)
        {
            actionContentId = InProductContentId.NovaCreditsPurchaseLink;
            actionButton = "purchase";
            actionTextKey = nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsPurchase);
        }
        else
        {
            actionContentId = InProductContentId.NovaCreditsSalesLink;
            actionButton = "contact_sales";
            actionTextKey = nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsContactSales);
        }

        ActionText = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(actionTextKey);
        actionTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            actionTextKey,
            CultureInfo.InvariantCulture);
        // The separate learn-more link appears only for admins, whose main button is purchase or
        // contact sales.
        ShowLearnMoreLink = isTeamAdmin;
        LearnMoreText = Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLearnMore;
        learnMoreTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsLearnMore),
            CultureInfo.InvariantCulture);
        DismissText = Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsDismissBanner;
        dismissTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
            nameof(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsDismissBanner),
            CultureInfo.InvariantCulture);
        ActionCommand = new Zaldaren.Wpf.Command(OpenAction);
        LearnMoreCommand = new Zaldaren.Wpf.Command(OpenLearnMore);
        DismissCommand = new Zaldaren.Wpf.Command(Dismiss);
    }

    public Guid BannerInstanceId { get; }

    public NovaCreditGateDecision Decision => gateResult.Decision;

    public NovaCreditStatus Status => gateResult.Status.Status;

    public bool StatusWasFetched => gateResult.Status.WasFetched;

    public string HeaderText { get; }

    public string HeaderTextInvariant { get; }

    public string BodyText { get; }

    public string ActionText { get; }

    public string LearnMoreText { get; }

    public bool ShowLearnMoreLink { get; }

    public string DismissText { get; }

    public bool IsDismissed
    {
        get => isDismissed;
        private set => SetField(ref isDismissed, value);
    }

    public ICommand ActionCommand { get; }

    public ICommand LearnMoreCommand { get; }

    public ICommand DismissCommand { get; }

    /// <summary>
    /// Reports the impression once per instance, using the invariant header text. Later calls do
    /// nothing.
    /// </summary>
    public void TrackImpression()
    {
        if (impressionTracked)
        {
            return;
        }

        impressionTracked = true;
        standardAnalytics.Track(
            "CTA Shown",
            new Dictionary<string, object>
            {
                ["cta_instance_id"] = BannerInstanceId.ToString(),
                ["cta_location"] = "nova_credit_banner",
                ["cta_text"] = HeaderTextInvariant,
                ["nova_credit_status"] = Status.GetApiString(),
                ["nova_credit_status_was_fetched"] = StatusWasFetched
            });
    }

    private bool? GetTeamAdminOverride()
    {
        // Without the feature, the override is ignored entirely, even if the registry holds a
        // value.
        if (!Features.LocalizationTestOrcaOverride.IsAvailable(false))
        {
            return null;
        }

        return overrideRegistry.Read()?.IsTeamAdmin;
    }

    private void OpenAction() => OpenContent(actionContentId, actionButton, "button", actionTextInvariant);

    private void OpenLearnMore() => OpenContent(
        InProductContentId.NovaCreditsLearnMoreLink,
        "learn_more",
        "link",
        learnMoreTextInvariant);

    /// <summary>
    /// The URL is fetched only to report it as the destination, and the link is opened after
    /// tracking. If no in-product content service is set, the click is still tracked, without a
    /// destination, and nothing opens.
    /// </summary>
    private void OpenContent(
        InProductContentId contentId,
        string button,
        string ctaType,
        string? ctaText)
    {
        var eventProperties = new Dictionary<string, string> { ["sent_from"] = SentFrom };
        TrackBannerCtaClicked(button, ctaType, ctaText, Zaldaren.Instances.InProductContent?.GetUrl(contentId, eventProperties));
        Zaldaren.Instances.InProductContent?.OpenHelpLink(contentId, eventProperties);
    }

    /// <summary>
    /// Setting IsDismissed goes through SetField, so bound views are notified. A dismissal never
    /// has a destination.
    /// </summary>
    private void Dismiss()
    {
        IsDismissed = true;
        TrackBannerCtaClicked("dismiss", "button", dismissTextInvariant, null);
    }

    private void TrackBannerCtaClicked(string button, string ctaType, string? ctaText, string? destination)
    {
        IDictionary<string, object> properties = new Dictionary<string, object>
        {
            ["cta_instance_id"] = BannerInstanceId.ToString(),
            ["cta_location"] = "nova_credit_banner",
            ["cta_type"] = ctaType,
            ["cta_text"] = ctaText,
            ["cta_button"] = button
        };

        // The destination key is added only when a URL exists, and it goes on a copy of the base
        // properties.
        if (destination is not null)
        {
            var extended = new Dictionary<string, object>(properties) { ["cta_destination"] = destination };
            standardAnalytics.Track("CTA Clicked", extended);
            return;
        }

        standardAnalytics.Track("CTA Clicked", properties);
    }
}
