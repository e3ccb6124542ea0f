using System;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Represents a record used for testing and overriding localization feature states.
/// </summary>
public sealed record LocalizationTestOverrideData
{
    /// <summary>
    /// Represents the status of a subscription feature.
    /// </summary>
    public SubscriptionFeatureStatus? Status { get; init; }

    /// <summary>
    /// Represents the subscription plan for a feature.
    /// </summary>
    public SubscriptionFeaturePlan? Plan { get; init; }

    /// <summary>
    /// Gets the billing model for a feature.
    /// </summary>
    public SubscriptionFeatureBillingModel? BillingModel { get; init; }

    /// <summary>
    /// Determines if the user has permission to use the Localization feature.
    /// </summary>
    public bool? UseLocalizationPermission { get; init; }

    /// <summary>
    /// Determines if the user has permission to translate content.
    /// </summary>
    public bool? TranslateContentPermission { get; init; }

    /// <summary>
    /// Gets the start date and time of the feature's subscription term.
    /// </summary>
    public DateTime? TermStart { get; init; }

    /// <summary>
    /// Gets the end date and time of the feature's subscription term.
    /// </summary>
    public DateTime? TermEnd { get; init; }

    /// <summary>
    /// Gets the Nova Credit status.
    /// </summary>
    public NovaCreditStatus? NovaCreditStatus { get; init; }

    /// <summary>
    /// Gets the credit system for the Localization feature.
    /// </summary>
    public LocalizationCreditSystem? LocalizationCreditSystem { get; init; }

    /// <summary>
    /// Gets the result of a billing operation for the Localization feature.
    /// </summary>
    public LocalizationBillingResult? LocalizationPublishBillingResult { get; init; }

    /// <summary>
    /// Determines if the user is a team admin.
    /// </summary>
    public bool? IsTeamAdmin { get; init; }

    /// <summary>
    /// Determines if the user can purchase Nova Credits.
    /// </summary>
    public bool? IsNovaCreditPurchaser { get; init; }
}
