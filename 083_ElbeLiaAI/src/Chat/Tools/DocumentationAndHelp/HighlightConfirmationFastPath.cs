using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

/// <summary>
/// A documentation answer that walks through the program's controls and ends by asking the user leaves an
/// offer to point those controls out. When the next prompt accepts it, the highlight tool runs at once with
/// the answer's steps, without a trip through triage and the agent.
/// </summary>
internal static class HighlightConfirmationFastPath
{
    // A control named in the steps, as the answers write them: **Insert** or "Insert".
    private static readonly Regex ControlName = new("\\*\\*[^*]+\\*\\*|\"[^\"]+\"", RegexOptions.Compiled);

    /// <summary>
    /// The arguments of the highlight when the classifier reads the prompt as accepting the offer; null
    /// otherwise.
    /// </summary>
    public static async Task<HighlightRibbonToolArgs> TryPrepareAsync(
        PendingHighlightOffer offer,
        string userPrompt,
        HighlightIntentClassifier classifier,
        IChatControlViewModel chatControlViewModel,
        CancellationToken cancellationToken)
    {
        var intent = await classifier.ClassifyAsync(userPrompt, offer.AssistantMessage, chatControlViewModel, cancellationToken)
            .ConfigureAwait(false);
        return intent == HighlightIntent.ConfirmHighlight
            ? new HighlightRibbonToolArgs { UiSteps = offer.UiSteps, UserQuestion = offer.UserQuestion }
            : null;
    }

    /// <summary>
    /// The offer an answer makes: one that names controls and ends with a question. The question it
    /// answers is the last prompt of the user before it.
    /// </summary>
    public static PendingHighlightOffer TryCreatePendingOffer(string assistantText, IReadOnlyList<ChatMessage> history)
    {
        if (string.IsNullOrWhiteSpace(assistantText))
        {
            return null;
        }

        var text = assistantText.Trim();
        if (!text.EndsWith("?") || !ControlName.IsMatch(text))
        {
            return null;
        }

        return new PendingHighlightOffer
        {
            UiSteps = text,
            UserQuestion = history?.LastOrDefault(message => message.Role == ChatMessageRole.User)?.Content,
            AssistantMessage = text,
        };
    }

    /// <summary>
    /// The offer still open in the history: the one the last message, an answer of the assistant, makes.
    /// </summary>
    public static PendingHighlightOffer TryCreatePendingOfferFromHistory(IReadOnlyList<ChatMessage> history)
    {
        if (history is not { Count: > 0 } || history[history.Count - 1] is not { Role: ChatMessageRole.Assistant } last)
        {
            return null;
        }

        return TryCreatePendingOffer(last.Content, history.Take(history.Count - 1).ToList());
    }
}
