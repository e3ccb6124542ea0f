using Zaldaren.Configuration.Internal;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Known <see cref="SubscriptionFeature"/>s.
/// </summary>
public static class SubscriptionFeatures
{
    /// <summary>
    /// Gets the AI Assistant <see cref="SubscriptionFeature"/>.
    /// </summary>
    public static readonly ISubscriptionFeature AiAssistant = new SubscriptionFeature("AiAssistant");

    /// <summary>
    /// Gets the Localization <see cref="SubscriptionFeature"/>.
    /// </summary>
    public static readonly ISubscriptionFeature Localization = new SubscriptionFeature("Localization");
}
