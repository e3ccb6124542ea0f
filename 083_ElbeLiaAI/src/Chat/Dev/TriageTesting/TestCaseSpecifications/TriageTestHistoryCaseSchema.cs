using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

/// <summary>
/// Strongly-typed JSON shape for triage-test task-conversation history. Mirrors
/// <c>RouterWorkerConversation</c>'s private <c>TriageProbeHistoryTurn</c> /
/// <c>TriageProbeHistoryToolCall</c> records so a JSON case file produces history in the
/// exact shape the router expects, without going through the COM-visible string payloads
/// that <see cref="ChatManager.RunDevTriageProbeAsync"/> still accepts for back-compat.
///
/// Example JSON:
/// <code>
/// "history": [
///   {
///     "user": "What tools do you have?",
///     "toolCalls": [
///       { "name": "dev_list_tools", "arguments": "{}", "result": "..." }
///     ],
///     "agent": "Available Tools",
///     "assistant": "[18 remaining Super Ghost tools]"
///   }
/// ]
/// </code>
/// </summary>
internal sealed class TriageTestHistoryTurn
{
    /// <summary>
    /// Each turn is handed to the router as it stands. A null ToolCalls is skipped when earlier
    /// changes are collected.
    /// </summary>
    public string User { get; init; }

    /// <summary>
    /// Tool calls are listed in the order they ran. Only calls with a name reach the edit-claim
    /// judge, with their result appended when it is not blank.
    /// </summary>
    public List<TriageTestHistoryToolCall> ToolCalls { get; init; }

    public string Agent { get; init; }

    public string Assistant { get; init; }
}

internal sealed class TriageTestHistoryToolCall
{
    /// <summary>Tool name. Conventionally namespace-prefixed (e.g. <c>dev_list_tools</c>).</summary>
    public string Name { get; init; }

    /// <summary>Raw JSON-arguments string the tool was called with. Plain text is fine too.</summary>
    public string Arguments { get; init; }

    /// <summary>The tool's captured output/result.</summary>
    public string Result { get; init; }
}
