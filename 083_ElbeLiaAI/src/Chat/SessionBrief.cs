namespace ElbeLia.AI.Chat;

#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren.ThreeSixty.Model.AI;

#endregion

/// <summary>
/// A compact account of earlier turns of this chat, for the classifier.
/// </summary>
/// <param name="Text">
/// The brief itself, ready to embed in a classifier prompt.
/// </param>
/// <param name="LatestChangeAgentName">
/// The agent that made the most recent project change, when that can be attributed to
/// one agent; surfaced on its own so the classifier does not have to find it among the
/// per-turn lines.
/// </param>
/// <param name="LatestQuestionAgentName">
/// The agent whose reply most recently asked the user something, when that can be
/// attributed to one agent.
/// </param>
internal sealed record SessionBrief(
    string? Text,
    string? LatestChangeAgentName,
    string? LatestQuestionAgentName)
{
    /// <summary>
    /// A null Text counts as empty, just like Empty's string.Empty.
    /// </summary>
    public bool IsEmpty => string.IsNullOrEmpty(this.Text);

    /// <summary>
    /// The brief when the chat has no earlier turns.
    /// </summary>
    public static SessionBrief Empty { get; } = new SessionBrief(string.Empty, null, null);
}

/// <summary>
/// Builds the <see cref="SessionBrief"/> for a chat's history.
/// </summary>
internal static class SessionBriefBuilder
{
    /// <summary>
    /// How many recent turns, before the current one, the brief covers.
    /// </summary>
    internal const int MaxTurns = 6;

    /// <summary>
    /// The brief's first line, and the sentence that tells the model what the lines are for.
    /// </summary>
    internal const string Header =
        "Session brief (earlier turns in this chat, oldest first; not shown to the user). Use it to resolve short follow-ups such as \"yes\", " +
        "\"sure, do it\", \"it\", \"that\", \"the same\", or \"undo that\": they refer to the questions, offers, and changes below. A request " +
        "that does not refer back to them is a new request.";

    /// <summary>
    /// The agent name used when a transcript entry names no agent.
    /// </summary>
    private const string UnknownAgentName = "AI Assistant";

    /// <summary>
    /// The owner named for a project change made outside this chat.
    /// </summary>
    private const string OutsideChatOwner = "outside this chat";

    /// <summary>
    /// How much of a turn's opening user message is kept on its brief line.
    /// </summary>
    private const int UserRequestMaxLength = 120;

    /// <summary>
    /// How much of an unanswered question is kept on its brief line.
    /// </summary>
    private const int QuestionMaxLength = 200;

    /// <summary>
    /// How a message recording a project change made from a result in this chat begins.
    /// </summary>
    private const string ProjectChangedByResultPrefix =
        "IMPORTANT: From a result in this chat, the user changed the project";

    /// <summary>
    /// How a message recording a project change made outside this chat begins.
    /// </summary>
    private const string ProjectChangedOutsideChatPrefix =
        "IMPORTANT: The project changed outside this chat since the last request";

    /// <summary>
    /// Builds the brief for a transcript's earlier turns.
    /// </summary>
    /// <param name="messages">
    /// The chat's full transcript, oldest first, including the message typed this turn.
    /// </param>
    /// <param name="getAgentName">
    /// Resolves a message to the agent that wrote it, <see langword="null"/> when none can
    /// be attributed.
    /// </param>
    /// <param name="changedProject">
    /// Whether a message records a project change.
    /// </param>
    public static SessionBrief Build(
        IReadOnlyList<ChatMessage> messages,
        Func<ChatMessage, string?>? getAgentName,
        Func<ChatMessage, bool> changedProject)
    {
        if (messages is null || messages.Count == 0)
        {
            return SessionBrief.Empty;
        }

        // Messages before the first real user message belong to no turn and are dropped.
        var turns = SplitIntoTurns(messages);

        // The turns before the current one, at most MaxTurns of the latest.
        var earlierTurns = turns.Take(turns.Count - 1).TakeLast(MaxTurns).ToList();
        if (earlierTurns.Count == 0)
        {
            return SessionBrief.Empty;
        }

        var text = new StringBuilder(Header);
        string? latestQuestionAgent = null;
        string? latestQuestion = null;
        int latestQuestionTurnsAgo = 0;
        string? latestChangeAgent = null;
        string? latestChange = null;
        int latestChangeTurnsAgo = 0;

        for (var index = 0; index < earlierTurns.Count; index++)
        {
            var turn = earlierTurns[index];
            // Counts back from the current turn: with 3 earlier turns, index 0 is "3 turns ago"
            // and the last is "1 turn ago".
            var turnsAgo = earlierTurns.Count - index;
            var summary = Summarize(turn, getAgentName, changedProject);

            text.AppendLine()
                .Append($"- {FormatTurnsAgo(turnsAgo)}, the user asked: \"{summary.UserRequest}\"");

            if (summary.Edits.Count > 0)
            {
                var runs = GroupByConsecutiveAgent(summary.Edits);
                foreach (var (agentName, description) in runs)
                {
                    text.Append($" {agentName} changed the project: {description}.");
                }

                // Names the replying agent only when it differs from the last editor, so one agent
                // doing both is named once.
                if (summary.AgentName != runs[^1].AgentName)
                {
                    text.Append($" {summary.AgentName} replied.");
                }

                // Later turns overwrite these, so after the loop they describe the most recent
                // change.
                latestChangeAgent = runs[^1].AgentName;
                latestChange = runs[^1].Description;
                latestChangeTurnsAgo = turnsAgo;
            }
            else
            {
                text.Append($" {summary.AgentName} replied without changing the project.");
            }

            // Checked after the agent's edits, so an outside change in the same turn becomes the
            // latest change.
            if (summary.ExternalChange)
            {
                text.Append(" The project then changed outside this chat.");
                latestChangeAgent = OutsideChatOwner;
                latestChange = "made by the user or elsewhere in Storyline, not by an agent";
                latestChangeTurnsAgo = turnsAgo;
            }

            if (!string.IsNullOrEmpty(summary.Question))
            {
                text.Append($" {summary.AgentName} asked: \"{summary.Question}\"");
                latestQuestionAgent = summary.AgentName;
                latestQuestion = summary.Question;
                latestQuestionTurnsAgo = turnsAgo;
            }
        }

        // Only the most recent change and question are repeated at the end, so the classifier need
        // not scan every turn line.
        if (latestChange is not null)
        {
            text.AppendLine()
                .Append($"Latest change: {latestChangeAgent}, {FormatTurnsAgo(latestChangeTurnsAgo)}: {latestChange}");
        }

        if (latestQuestion is not null)
        {
            text.AppendLine()
                .Append($"Latest question or offer: {latestQuestionAgent}, {FormatTurnsAgo(latestQuestionTurnsAgo)}: \"{latestQuestion}\"");
        }

        return new SessionBrief(
            text.ToString(),
            KnownAgentOrNull(latestChangeAgent),
            KnownAgentOrNull(latestQuestionAgent));
    }

    /// <summary>
    /// Only a real agent name can serve as a pronoun referent; the catch-all names that
    /// appear on brief lines say nothing about who made the change.
    /// </summary>
    private static string? KnownAgentOrNull(string? agentName)
    {
        // The placeholder names are filtered out so callers get null rather than a label that
        // names no agent.
        return agentName is null or UnknownAgentName or OutsideChatOwner ? null : agentName;
    }

    /// <summary>
    /// Groups the transcript into turns: each user message that is not a context wake
    /// starts one, and every other message attaches to the turn before it.
    /// </summary>
    private static List<List<ChatMessage>> SplitIntoTurns(IReadOnlyList<ChatMessage> messages)
    {
        var result = new List<List<ChatMessage>>();
        foreach (var message in messages.Where(message => message is not null))
        {
            // Context wake messages are user-role but not typed requests, so they attach to the
            // current turn instead of starting one.
            if (message.Role == ChatMessageRole.User && !FastTriage.IsContextWakeMessage(message))
            {
                result.Add(new List<ChatMessage> { message });
            }
            else if (result.Count > 0)
            {
                result[result.Count - 1].Add(message);
            }
        }

        return result;
    }

    /// <summary>
    /// Merges consecutive edits with the same agent into one line, so a specialist's several
    /// tool calls do not repeat its name once per result.
    /// </summary>
    private static List<(string AgentName, string Description)> GroupByConsecutiveAgent(
        List<(string AgentName, string Description)> edits)
    {
        var groups = new List<(string AgentName, List<string> Descriptions)>();
        foreach (var (agentName, description) in edits)
        {
            // Only adjacent edits merge; A, B, A yields three groups, which keeps their order on
            // the brief line.
            if (groups.Count > 0 && groups[^1].AgentName == agentName)
            {
                groups[^1].Descriptions.Add(description);
            }
            else
            {
                groups.Add((agentName, new List<string> { description }));
            }
        }

        return groups
            .Select(group => (group.AgentName, string.Join("; ", group.Descriptions)))
            .ToList();
    }

    /// <summary>
    /// Reduces one turn to what the next turn's follow-up might point back at.
    /// </summary>
    private static (string UserRequest, string AgentName, List<(string AgentName, string Description)> Edits, string? Question, bool ExternalChange)
        Summarize(
            List<ChatMessage> turn,
            Func<ChatMessage, string?>? getAgentName,
            Func<ChatMessage, bool> changedProject)
    {
        // What the turn ended with: prose shown to the user, not a tool call or command text.
        var finalReply = turn.LastOrDefault(message =>
            message.Role == ChatMessageRole.Assistant && !string.IsNullOrWhiteSpace(message.Content));
        // A null resolver or an unattributed reply leaves the agent to be taken from the edits
        // below.
        var replyAgent = finalReply is null ? null : getAgentName?.Invoke(finalReply);

        var toolNamesByResult = FastTriage.PairToolResults(turn)
            .Where(pair => pair.Item1 is not null)
            .ToDictionary(pair => (object)pair.Item3, pair => pair.Item1!, ReferenceEqualityComparer.Instance);

        var edits = new List<(string AgentName, string Description)>();
        foreach (var message in turn.Where(message => changedProject(message)))
        {
            string description;
            // Tool results are described by tool name plus outcome, for example "tool (outcome)",
            // or by the name alone when no outcome is found.
            if (toolNamesByResult.TryGetValue(message, out var toolName))
            {
                var toolOutcome = FastTriage.ExtractToolOutcomeForTriage(message.Content);
                description = string.IsNullOrWhiteSpace(toolOutcome) ? toolName : $"{toolName} ({toolOutcome})";
            }
            else if (message.Content?.StartsWith(ProjectChangedByResultPrefix + ": ", StringComparison.Ordinal) == true)
            {
                // The message names only the change; its agent is filled in below.
                var content = message.Content!;
                // Skips the prefix plus ": ", then drops trailing periods so the brief adds
                // exactly one of its own.
                var changePart = content[(ProjectChangedByResultPrefix.Length + 2)..];
                description = changePart.TrimEnd('.');
            }
            else
            {
                // Changed messages that are neither a paired tool result nor the recognized prefix
                // are left out of the brief.
                continue;
            }

            edits.Add((getAgentName?.Invoke(message), description));
        }

        // The turn's agent is the reply's agent when there is one, otherwise the agent that
        // made the last attributed edit; edits without an agent take it.
        var agentName = replyAgent ??
            edits.LastOrDefault(edit => edit.AgentName is not null).AgentName ?? UnknownAgentName;

        // Edits without an agent inherit the turn's agent, so every brief line names someone.
        edits = edits.Select(edit => (edit.AgentName ?? agentName, edit.Description)).ToList();

        return (
            FastTriage.TruncateForTriage(GetTypedText(turn[0])?.Trim(), UserRequestMaxLength),
            agentName,
            edits,
            ExtractLastQuestion(finalReply?.Content),
            turn.Any(message => message.Content?.StartsWith(
                ProjectChangedOutsideChatPrefix, StringComparison.Ordinal) == true));
    }

    /// <summary>
    /// The last question a reply put to the user: the text after the last sentence boundary
    /// before its last question mark, up to and including that mark, truncated.
    /// </summary>
    internal static string? ExtractLastQuestion(string? reply)
    {
        if (string.IsNullOrWhiteSpace(reply))
        {
            return null;
        }

        var lastQuestionMark = reply.LastIndexOf('?');
        if (lastQuestionMark < 0)
        {
            // A reply without a question mark asks nothing.
            return null;
        }

        // Scans back from the mark to the previous boundary; with none found, boundary ends at -1
        // and the slice starts at 0.
        var boundary = lastQuestionMark - 1;
        while (boundary >= 0 && !EndsSentence(reply, boundary))
        {
            boundary--;
        }

        return FastTriage.TruncateForTriage(
            reply[(boundary + 1)..(lastQuestionMark + 1)].Trim(), QuestionMaxLength);
    }

    /// <summary>
    /// Whether <paramref name="text"/>[index] is a sentence boundary for the brief.
    /// </summary>
    private static bool EndsSentence(string text, int index)
    {
        return text[index] switch
        {
            '\n' or '!' or '?' => true,

            // A '.' between two digits, as in "2.5", is not a boundary.
            '.' => index == 0 || index + 1 >= text.Length ||
                   !char.IsDigit(text[index - 1]) || !char.IsDigit(text[index + 1]),
            _ => false,
        };
    }

    /// <summary>
    /// The text a typed message carries: its content, else its plain-text content parts.
    /// </summary>
    private static string? GetTypedText(ChatMessage message)
    {
        // Content wins even when empty; only null content falls back to joining the text parts
        // with spaces.
        return message.Content ?? string.Join(" ",
            (message.ContentParts ?? new List<ChatMessageContentPart>())
                .Where(part => part.Type == ChatMessageContentPartType.Text)
                .Select(part => part.TextOrImageUri));
    }

    private static string FormatTurnsAgo(int turnsAgo) => turnsAgo == 1 ? "1 turn ago" : $"{turnsAgo} turns ago";
}
