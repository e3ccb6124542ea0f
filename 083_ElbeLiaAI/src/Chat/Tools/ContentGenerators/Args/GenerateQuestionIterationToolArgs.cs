using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

/// <summary>
/// Only the guid is required, to link this call to the previous one. RevisionPrompt is null when it
/// is omitted from the JSON.
/// </summary>
internal sealed class GenerateQuestionIterationToolArgs
{
    /// <summary>The QuestionIterationGuid returned from the last tool call.</summary>
    [JsonRequired, Description("The QuestionIterationGuid returned from the last tool call.")]
    public Guid QuestionIterationGuid { get; set; }

    /// <summary>The user's request for changes to the previous iteration.</summary>
    [Description("The user's request for changes to the previous iteration.")]
    public string? RevisionPrompt { get; set; }
}
