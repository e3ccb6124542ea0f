/*
 * Chooses a preview mode and can ask to close it; ExitPreview is nullable, so an omitted flag
 * stays distinct from an explicit false.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class PreviewArgs
{
    [Description("The type of preview to perform.")]
    public PreviewType PreviewType { get; set; }
    
    [Description("Indicates the user wants to exit or close the preview.")]
    public bool? ExitPreview { get; set; }
}
