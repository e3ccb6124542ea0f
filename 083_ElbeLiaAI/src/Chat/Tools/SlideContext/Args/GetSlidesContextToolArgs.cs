/*
 * Arguments for fetching context on many root slides at once. GetSlidesContextTool hands SlideIds
 * and DesiredProperties straight to the context provider, and deserialization requires neither
 * field.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext.Args;

using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;

internal sealed class GetSlidesContextToolArgs
{
    [Description(
        $"Optional ids of the root slides to get information about. Omit or leave empty to include every root slide in the project.")]
    public string[] SlideIds { get; set; }

    [Description(
        $"The properties needed from each slide and its shapes. Request only what is needed to answer the question.")]
    public SlideBaseContextArgs DesiredProperties { get; set; }
}
