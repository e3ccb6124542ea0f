using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Attributes;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

internal sealed class UpdateSlidesToolArgs : IJqToolArgs
{
    [JsonRequired]
    [Description("A jq query that selects slides and computes the changes to apply. The query runs against the project JSON (see .scenes and .slides). Output must be an array of slide update objects.")]
    [JqSchema(typeof(SlideUpdateModel))]
    public required string JqQuery { get; set; }

    [Description("Set false first when the jq result includes deleted:true, to get the list of slides to confirm with the user. Set true only after the user explicitly confirmed deletion, with the same jq query.")]
    public bool ConfirmDeletion { get; set; }

    [Description("Whether renamed slides with an empty title placeholder also get the new name as their title. Leave unset the first time; the tool asks for it when it matters.")]
    public bool? SyncTitlesWithNames { get; set; }
}
