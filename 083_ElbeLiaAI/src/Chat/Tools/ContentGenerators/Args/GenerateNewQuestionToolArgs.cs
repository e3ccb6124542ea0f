/*
 * Arguments for a new question: an optional topic and the slide ids. Topic is not JSON-required
 * and stays null when omitted, while SlideIds must be present in the input.
 */
using System;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal sealed class GenerateNewQuestionToolArgs
{
    /// <summary>Question topic.</summary>
    [Description("Question topic.")]
    public string Topic { get; set; } = null!;

    /// <summary>Gets or sets the collection of slide IDs.</summary>
    [JsonRequired, Description("The id properties of the slides to include. Use the ChooseContentTool tool if this isn't known.")]
    public required string[] SlideIds { get; set; } = Array.Empty<string>();
}
