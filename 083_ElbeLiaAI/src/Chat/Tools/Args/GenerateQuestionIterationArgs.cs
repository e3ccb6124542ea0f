/*
 * Arguments for a question tool called repeatedly: topic, previous result and revision request are
 * all nullable and optional, so a first call can omit them.
 */
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;
using System;


using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GenerateQuestionIterationArgs
{
    [Description("Question topic.")]
    public string? Topic { get; set; }

    [Description("The return value from the last time this tool was called.")]
    public GenerateQuestionIterationPreviewReturnValue? PreviousIterationData { get; set; }

    [Description("The user's request for changes to the previous iteration.")]
    public string? RevisionPrompt { get; set; }

    /// <summary>
    /// This is the only required property; it defaults to an empty array when the object is built
    /// in code.
    /// </summary>
    [Description(
        "The id properties of the slides to include. Use the ChooseContentTool tool if this isn't known.")]
    [JsonRequired]
    public string[] SlideIds { get; set; } = Array.Empty<string>();

}
