using System.Windows.Automation;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf.View;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Zaldaren.Design.Localization.Internal.UI;

/// <summary>
/// Dialog shown when a Storyline update is blocked because the user has insufficient Nova credits.
/// Team Admin users see the "Add Credits to Continue" variant; non-admins see the view-only variant.
/// </summary>
internal partial class NovaCreditsUpdateBlockedDialog
{
    private readonly InProductContentId addCreditsContentId;
    /// <summary>
    /// One id per dialog instance ties its "CTA Shown" and "CTA Clicked" events together in
    /// analytics.
    /// </summary>
    private readonly Guid ctaInstanceId = Guid.NewGuid();
    /// <summary>
    /// Analytics text is read in the invariant culture so event values stay the same whatever the
    /// UI language is.
    /// </summary>
    private readonly string learnMoreTextInvariant = Design.Properties.Resources.ResourceManager.GetString(
        nameof(Design.Properties.Resources.LocalizationNovaCreditsLearnMore), System.Globalization.CultureInfo.InvariantCulture)!;
    private readonly NovaCreditGateResult gateResult;
    private readonly IStandardAnalytics standardAnalytics;
    private readonly string actionTextInvariant;

    /// <param name="isTeamAdmin">
    /// True when the user has the Team Admin role; determines which body text and action button to show.
    /// </param>
    /// <param name="isTrial">True when the customer is in a trial; affects the CTA buy link.</param>
    /// <param name="gateResult">The client-side gate evaluation result, tracked for analytics.</param>
    /// <param name="standardAnalytics">Standard analytics service for tracking CTA events.</param>
    public NovaCreditsUpdateBlockedDialog(
        bool isTeamAdmin,
        bool isTrial,
        NovaCreditGateResult gateResult,
        IStandardAnalytics standardAnalytics)
    {
        InitializeComponent();

        this.gateResult = gateResult;
        this.standardAnalytics = standardAnalytics;
        addCreditsContentId = isTrial
            ? InProductContentId.LocalizationUsageBlockTrialAdminBuyNovaCreditsUrl
            : InProductContentId.LocalizationUsageBlockPaidAdminBuyNovaCreditsUrl;

        // Toggle visibility and default-button emphasis based on admin status.
        AddCreditsButton.Visibility = isTeamAdmin ? Visibility.Visible : Visibility.Collapsed;
        // Only one of the two buttons is visible and default at a time, so Enter always triggers
        // the visible action.
        AddCreditsButton.IsDefault = isTeamAdmin;
        OkButton.Visibility = isTeamAdmin ? Visibility.Collapsed : Visibility.Visible;
        OkButton.IsDefault = !isTeamAdmin;

        // Select the appropriate body text.
        var bodyTextRaw = isTeamAdmin
            ? Design.Properties.Resources.LocalizationNovaCreditsUpdateBlockedDualRoleBody
            : Design.Properties.Resources.LocalizationNovaCreditsUpdateBlockedBody;

        BodyText.Text = bodyTextRaw;
        // Screen readers get the same body text as HelpText, because the window has no other
        // accessible description.
        AutomationProperties.SetHelpText(this, bodyTextRaw);
        AutomationProperties.SetName(AddCreditsButton, Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsAddToContinue);
        AutomationProperties.SetName(OkButton, Zaldaren.Wpf.Properties.Resources.OK);

        // This must match the visible button chosen above, or "CTA Shown" would report text the
        // user never saw.
        actionTextInvariant = isTeamAdmin
            ? Design.Properties.Resources.ResourceManager.GetString(
                nameof(Design.Properties.Resources.LocalizationNovaCreditsAddToContinue),
                System.Globalization.CultureInfo.InvariantCulture)!
            : Zaldaren.Wpf.Properties.Resources.ResourceManager.GetString(
                nameof(Zaldaren.Wpf.Properties.Resources.OK),
                System.Globalization.CultureInfo.InvariantCulture)!;

        Loaded += OnLoaded;
        // Runs after the buttons' visibility is set, so the width is fitted to the footer that is
        // actually shown.
        DialogFooterWidth.ExpandToFitFooter(this);
    }

    public static void ShowUpdateBlockedDialog(
        IntPtr parentWindow,
        bool isTeamAdmin,
        bool isTrial,
        NovaCreditGateResult gateResult,
        IStandardAnalytics standardAnalytics)
    {
        new NovaCreditsUpdateBlockedDialog(isTeamAdmin, isTrial, gateResult, standardAnalytics)
            .ShowCenteredDialog(parentWindow);
    }

    #region Analytics

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Sent on Loaded rather than in the constructor, so it fires only when the dialog is
        // really displayed.
        Track("CTA Shown", new() { ["cta_text"] = actionTextInvariant });
    }

    private void LearnMore_Click(object sender, RoutedEventArgs e)
    {
        TrackClicked("learn_more", "link", learnMoreTextInvariant, Zaldaren.Instances.InProductContent?.GetUrl(LearnMoreLink.InProductContentId, false));
    }

    private void AddCredits_Click(object sender, RoutedEventArgs e)
    {
        // This tag is passed both to the tracked destination and to the opened link, so the
        // recorded URL matches the page that is opened.
        var sentFrom = new Dictionary<string, string> { ["sent_from"] = "storyline_update_translations_dialog" };
        var destination = Zaldaren.Instances.InProductContent?.GetUrl(addCreditsContentId, sentFrom);
        // The click is tracked before the browser opens and the dialog closes.
        TrackClicked("add_nova_credits", "button", actionTextInvariant, destination);
        Zaldaren.Instances.InProductContent?.OpenHelpLink(addCreditsContentId, sentFrom);
        RequestClose(true);
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        TrackClicked("dismiss", "button", actionTextInvariant, null);
        RequestClose(true);
    }

    /// <summary>Tracks a button press or link click, including the resolved destination URL when available.</summary>
    private void TrackClicked(string button, string ctaType, string ctaText, string? destination)
    {
        var properties = new Dictionary<string, object>
        {
            ["cta_type"] = ctaType,
            ["cta_text"] = ctaText,
            ["cta_button"] = button,
        };
        if (destination != null)
        {
            // The destination is left out when no in-product content service is available or the
            // click has no link.
            properties.Add("cta_destination", destination);
        }

        Track("CTA Clicked", properties);
    }

    /// <summary>
    /// Adds the properties shared by every event. The caller's dictionary is changed in place, so
    /// each call needs a new dictionary.
    /// </summary>
    private void Track(string eventName, Dictionary<string, object> properties)
    {
        properties.Add("cta_instance_id", ctaInstanceId.ToString());
        properties.Add("cta_location", "update_translations_dialog");
        properties.Add("nova_credit_status", gateResult.Status.Status.GetApiString());
        properties.Add("nova_credit_status_was_fetched", gateResult.Status.WasFetched);
        standardAnalytics.Track(eventName, properties);
    }

    #endregion
}
