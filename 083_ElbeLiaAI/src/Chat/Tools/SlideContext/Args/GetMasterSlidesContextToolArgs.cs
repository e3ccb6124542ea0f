/*
 * Arguments for the chat tool that fetches master slide and layout context. The Description texts
 * are what the model reads about each field, and GetMasterSlidesContextTool passes all three
 * fields on to the context provider.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext.Args;

using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;

internal sealed class GetMasterSlidesContextToolArgs
{
    [Description(
        $"Optional ids of the master slides or layouts to get information about. Omit or leave empty to include every master slide and layout.")]
    public string[] Ids { get; set; }

    [Description(
        $"The properties needed from the master slides, their layouts, and shapes. Request only what is needed to answer the question.")]
    public BaseLayoutContextArgs DesiredProperties { get; set; }

    /// <summary>
    /// Nullable so the model can leave it out. The tool treats only an explicit true as a request,
    /// and even then only when the feedback-masters feature is enabled.
    /// </summary>
    [Description(
        $"When true, also include feedback masters and their layouts (role \"Feedback\"), after the content masters. Use only to resolve a feedback master to apply to question or results slides. Omit or false for content masters only.")]
    public bool? IncludeFeedbackMasters { get; set; }
}
