/*
 * Gathers product, version, culture, update-channel and feature-flag facts from injected services
 * into an AssistantEnvironmentContext, and turns that snapshot into a system-message string.
 * GetContext builds a new object on each call and reads every source at that moment.
 * BuildSystemMessage calls GetContext, serializes the result to JSON, and places it between a
 * fixed prefix line and a fixed instruction paragraph.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using System.Globalization;
using ElbeLia.AI.Chat.UI.Data;
using ElbeLia.AI.Utils;

namespace ElbeLia.AI.Chat.Context;

internal sealed class AssistantEnvironmentContextProvider(
    IProductInformation productInformation,
    ICultureSetting cultureSetting,
    ISubscriptionChannelInformation subscriptionChannelInformation,
    IAiChatExperimentalFeaturesEnabledState experimentalFeaturesEnabledState) : IAssistantEnvironmentContextProvider
{
    internal const string SystemMessagePrefix = "[Internal runtime context - not shown to user]";

    internal const string SystemMessageInstructions =
        "Use these facts when answering or searching documentation. " +
        "The user is already using AI Assistant in this session; never suggest they may lack access or ask whether AI is enabled. " +
        "Never ask the user whether AI Assistant is enabled or which Storyline version they are using. " +
        "Do not recite version or channel to the user unless they explicitly asked.";

    /// <summary>
    /// The AiAssistant node always has SessionActive set to true without any check, which matches
    /// the instruction text. Only SubscriptionActive comes from the feature flag.
    /// </summary>
    public AssistantEnvironmentContext GetContext() =>
        new()
        {
            ProductName = productInformation.MonikeredProductName,
            Version = productInformation.FriendlyVersion,
            AssemblyVersion = productInformation.AssemblyVersion.ToString(),
            AiAssistant = new AiAssistantEnvironmentContext
            {
                SubscriptionActive = Features.AiAssistantSubscription.IsAvailable(true),
                SessionActive = true
            },
            UiLanguage = cultureSetting.Culture.EnglishName,
            UpdateChannel = subscriptionChannelInformation.ChannelId,
            ExperimentalAiChatFeatures = experimentalFeaturesEnabledState.IsEnabled,
            LocalizationEnabled = Features.Localization.IsAvailable()
        };

    public string BuildSystemMessage()
    {
        var json = JsonHelper.SerializeToJson(GetContext());
        // The invariant culture keeps the layout independent of the user's UI culture. The message
        // is the prefix, a newline, the JSON, a blank line, then the instructions.
        return string.Format(
            CultureInfo.InvariantCulture,
            "{0}\n{1}\n\n{2}",
            SystemMessagePrefix,
            json,
            SystemMessageInstructions);
    }
}
