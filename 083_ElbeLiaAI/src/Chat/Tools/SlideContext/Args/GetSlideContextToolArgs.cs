/*
 * Arguments for fetching one slide's context. JsonRequired makes deserialization fail when Id is
 * absent, while DesiredProperties may be left out and is passed on as it arrives.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext.Args;

using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;
using System.Text.Json.Serialization;

internal sealed class GetSlideContextToolArgs
{
    [JsonRequired]
    [Description("The id of the slide to get information about")]
    public string Id { get; set; } = null!;

    [Description("The properties needed from the slide and its shapes")]
    public SlideBaseContextArgs DesiredProperties { get; set; }
};
