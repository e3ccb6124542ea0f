/*
 * This is the plural form of the single-slide request. A SlideIds array replaces the required Id,
 * and both members may bind as null because neither is marked required.
 */
using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GetSlidesContextArgs
{
    [Description("Optional ids of the root slides to get information about. Omit or leave empty to include every root slide in the project.")]
    public string[] SlideIds { get; set; }

    [Description("The properties needed from each slide and its shapes. Request only what is needed to answer the question.")]
    public SlideBaseContextArgs DesiredProperties { get; set; }
}
