using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts.Args;

/// <summary>
/// One object of the jq output of <see cref="UpdateMasterLayoutsTool"/>. Without an id it creates a content
/// master, or a layout in masterId (or duplicates duplicateFromId); with an id it renames, duplicates, copies or
/// moves (masterId) or deletes that master or layout.
/// </summary>
internal sealed class MasterLayoutUpdateModel
{
    [Description("Id of an existing content master or layout (from .masters). Omit it to create one.")]
    public string? Id { get; init; }

    [Description("New name (or the name of the new master or layout).")]
    public string? Name { get; init; }

    [Description("Content master to create a new layout in, or to move the layout of id to (with duplicate:true, to copy it to).")]
    public string? MasterId { get; init; }

    [Description("Duplicate the master or layout of id.")]
    public bool Duplicate { get; init; }

    [Description("Id of the master or layout to duplicate when id is omitted.")]
    public string? DuplicateFromId { get; init; }

    [Description("Delete the master or layout of id.")]
    public bool Deleted { get; init; }
}
