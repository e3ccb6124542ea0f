/*
 * Asks for context on one slide: Id must appear in the JSON, while DesiredProperties is optional
 * and may bind as null.
 */
using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GetSlideContextArgs
{
    [JsonRequired]
    [Description("The id of the slide to get information about")]
    public string Id { get; set; }

    [Description("The properties needed from the slide and its shapes")]
    public SlideBaseContextArgs DesiredProperties { get; set; }
}
