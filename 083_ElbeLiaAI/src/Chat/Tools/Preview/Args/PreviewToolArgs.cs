/*
 * Holds the preview tool's arguments: which kind of preview to run, and an optional request to
 * exit the preview.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Preview.Args;

internal sealed class PreviewToolArgs
{
    [Description("The type of preview to perform.")]
    public PreviewType PreviewType { get; set; }

    [Description("Indicates the user wants to exit or close the preview.")]
    public bool? ExitPreview { get; set; }
}
