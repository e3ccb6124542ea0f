/*
 * Arguments for the master/layout update tool: a jq query over the masters JSON that yields update
 * objects, and a flag that gates deletions behind a preview and user confirmation.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Attributes;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts.Args;

internal sealed class UpdateMasterLayoutsToolArgs : IJqToolArgs
{
    /// <summary>
    /// JsonRequired makes System.Text.Json deserialization fail when the query property is absent
    /// from the JSON.
    /// </summary>
    [JsonRequired]
    [Description("A jq query that selects content masters/layouts and computes the changes to apply. The query runs against the masters JSON (see .masters and .selectedId). Output must be an array of master/layout update objects.")]
    [JqSchema(typeof(MasterLayoutUpdateModel))]
    public required string JqQuery { get; set; }

    [Description("Set false first when the jq result includes deleted:true to enter Master view and return a deletion preview before asking the user to confirm in chat. Set true only after the user explicitly confirmed deletion. Use the same jq query when deleting everything in the preview; use a filtered jq query when the user excludes specific masters or layouts.")]
    public bool ConfirmDeletion { get; set; }
}
