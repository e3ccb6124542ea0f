using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Attributes;

namespace ElbeLia.AI.Chat.Tools.Scenes.Args;

internal sealed class UpdateScenesToolArgs : IJqToolArgs
{
    [JsonRequired]
    [Description("A jq query that selects scenes and computes the changes to apply. The query runs against the project JSON (see .scenes and .slides). Output must be an array of scene update objects.")]
    [JqSchema(typeof(SceneUpdateModel))]
    public required string JqQuery { get; set; }

    [Description("Set false first when the jq result includes deleted:true, to get the scenes to confirm with the user. Set true only after the user explicitly confirmed deletion, with the same jq query.")]
    public bool ConfirmDeletion { get; set; }

    [Description("Whether to keep or remove the default starter scene when new scenes are created. Leave unset the first time; the tool asks for it when it matters.")]
    public StarterSceneAction? StarterSceneAction { get; set; }
}
