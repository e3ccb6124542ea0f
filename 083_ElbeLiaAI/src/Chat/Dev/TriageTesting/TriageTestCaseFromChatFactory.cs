using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
///     Derives a starter triage test case from a live chat transcript: its latest user message becomes the prompt and
///     turns prior to it become history.
/// </summary>
internal static class TriageTestCaseFromChatFactory
{
    /// <summary>
    ///     Builds a triage test case from a chat transcript, seeding it from the catalog's template case so the result
    ///     is validated by the catalog deserializer.
    /// </summary>
    public static bool TryCreate(IReadOnlyList<ChatMessage>? chatHistory, string? currentAgentName,
        string? previousAgentName, out TriageTestCase? testCase, out string? error)
    {
        testCase = null;
        error = null;

        // Only user and assistant messages with non-blank text survive, so indices below refer to
        // this filtered list, not to the raw transcript.
        List<ChatMessage> conversation = ExtractConversationMessages(chatHistory);

        // The prompt is whatever the user last asked, i.e. the final user message in the transcript.
        int lastUserIndex = conversation.FindLastIndex(static message => message.Role == ChatMessageRole.User);
        if (lastUserIndex < 0)
        {
            error = "Chat has no user messages to seed a test from.";
            return false;
        }

        string prompt = conversation[lastUserIndex].Content ?? string.Empty;
        // History covers only messages before the prompt; anything after the last user message
        // (e.g. the reply to it) is dropped.
        List<TriageTestHistoryTurn> turns = BuildHistory(conversation, lastUserIndex);

        string endingAgent = string.IsNullOrWhiteSpace(currentAgentName) ? string.Empty : currentAgentName;
        // With no previous agent the case starts where it ended, which makes it a stay case; a
        // differing previous agent makes it a switch case.
        string startingAgent = !string.IsNullOrWhiteSpace(previousAgentName) ? previousAgentName : endingAgent;
        // Starting from the serialized template keeps every field the deserializer expects; only
        // prompt, agents and history are overwritten.
        JsonObject caseObject = TriageTestCatalog.SerializeCaseToJsonObject(TriageTestCatalog.CreateTemplateCase());
        caseObject["prompt"] = prompt;
        // Blank agent names leave the template's values in place rather than writing empty
        // strings.
        if (!string.IsNullOrEmpty(startingAgent))
        {
            caseObject["startingAgentName"] = startingAgent;
        }

        if (!string.IsNullOrEmpty(endingAgent))
        {
            caseObject["expectedAgentName"] = endingAgent;
        }

        caseObject["history"] = SerializeHistory(turns);

        // The deserializer is the single validator; when it rejects the object, its error is
        // passed out and testCase stays null.
        testCase = TriageTestCatalog.TryDeserializeCase(caseObject, out error);
        return testCase is not null;
    }

    /// <summary>
    ///     Selects the user/assistant messages that constitute the conversation transcript.
    /// </summary>
    private static List<ChatMessage> ExtractConversationMessages(IReadOnlyList<ChatMessage>? chatHistory)
    {
        if (chatHistory is null || chatHistory.Count == 0)
        {
            return [];
        }

        return chatHistory
            .Where(static message => message is not null &&
                                     (message.Role == ChatMessageRole.User || message.Role == ChatMessageRole.Assistant) &&
                                     !string.IsNullOrWhiteSpace(message.Content))
            .ToList();
    }

    /// <summary>
    ///     Pairs the user messages preceding the final prompt with their assistant replies (when present) to align the
    ///     test case with the transcript order.
    /// </summary>
    private static List<TriageTestHistoryTurn> BuildHistory(IReadOnlyList<ChatMessage> conversation, int lastUserIndex)
    {
        List<TriageTestHistoryTurn> turns = [];
        // Only user messages start a turn; an assistant message with no user message before it is
        // skipped.
        for (int index = 0; index < lastUserIndex; index++)
        {
            ChatMessage current = conversation[index];
            if (current.Role != ChatMessageRole.User)
            {
                continue;
            }

            string? reply = null;
            // A reply is taken only when it is the very next message and still before the prompt.
            // Consuming it advances index so it is not revisited. For U, A, U, U, A, U(prompt) the
            // turns are (U,A), (U,none), (U,A).
            if (index + 1 < lastUserIndex && conversation[index + 1].Role == ChatMessageRole.Assistant)
            {
                reply = conversation[index + 1].Content;
                index++;
            }

            turns.Add(new TriageTestHistoryTurn { User = current.Content, Assistant = reply });
        }

        return turns;
    }

    /// <summary>
    ///     Writes the history turns as a JSON array that the catalog deserializer understands.
    /// </summary>
    private static JsonArray SerializeHistory(IReadOnlyList<TriageTestHistoryTurn> history)
    {
        JsonArray array = [];
        foreach (TriageTestHistoryTurn turn in history)
        {
            JsonObject turnObject = new()
            {
                ["user"] = turn.User ?? string.Empty
            };

            // A blank reply omits the "assistant" key entirely instead of writing an empty string.
            if (!string.IsNullOrWhiteSpace(turn.Assistant))
            {
                turnObject["assistant"] = turn.Assistant!;
            }

            array.Add(turnObject);
        }

        return array;
    }
}
