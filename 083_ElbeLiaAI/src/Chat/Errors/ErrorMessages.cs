/*
 * Exposes chat error texts as static fields. Most are read from localized resources once, when the
 * class is first used. One is a fixed English message about falling back from a null current
 * agent.
 */
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Errors;

internal class ErrorMessages
{
    internal static readonly string GenericError = Resources.AiChatGenericError;
    internal static readonly string NetworkError = Resources.AiChatNetworkError;
    internal static readonly string UnauthorizedError = Resources.AiChatUnauthorizedError;
    internal static readonly string PermissionsError = Resources.AiChatPermissionsError;
    internal static readonly string ContentFilterError = Resources.AiChatContentFilterError;
    internal static readonly string LengthLimitError = Resources.AiChatLengthLimitError;
    internal static readonly string RetriageLimitError = Resources.AiChatRetriageLimitError;
    internal static readonly string RetriageRoutingError = Resources.AiChatRetriageRoutingError;
    /// <summary>
    /// A constant rather than a resource, so this text is the same in every culture.
    /// </summary>
    internal const string SettingToFallback = "The current agent is null. Setting to fallback.";
}
