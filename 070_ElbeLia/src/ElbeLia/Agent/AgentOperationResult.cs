/*
 * Holds the outcome of one agent operation as a mutable object that MessagePack writes as a map
 * keyed by property name. Identity, a success flag, a duration and failure details sit beside many
 * nullable snapshot and result slots. The formatter in the MessagePack folder writes every slot,
 * so a slot left null still appears, with a nil value.
 */
using System.Collections.Generic;
using MessagePack;

namespace ElbeLia.Agent;

/// <summary>
/// The true argument makes property names the map keys, so renaming a property changes its key on
/// the wire and breaks readers that expect the old name.
/// </summary>
[MessagePackObject(true)]
public sealed class AgentOperationResult : OpaqueOutboundDto
{
    public string? OperationId { get; set; }

    public bool Succeeded { get; set; }

    public long DurationMs { get; set; }

    public string? FailureCode { get; set; }

    public string? ExceptionTypeName { get; set; }

    public string? ExceptionMessage { get; set; }

    public IReadOnlyList<AgentDataEntry>? ExceptionData { get; set; }

    public EditorSnapshotDto? Snapshot { get; set; }

    public IReadOnlyList<CommandSearchMatchDto>? CommandSearchMatches { get; set; }

    public bool ModalExecuteDeferred { get; set; }

    public PublishWizardSnapshotDto? PublishWizardSnapshot { get; set; }

    public TimelineSnapshotDto? TimelineSnapshot { get; set; }

    public PublishWebResultDto? PublishWebResult { get; set; }

    public FormatShapeSnapshotDto? FormatShapeSnapshot { get; set; }

    public PreviewSnapshotDto? PreviewSnapshot { get; set; }

    public SlideLayersSnapshotDto? SlideLayersSnapshot { get; set; }

    public ContextMenuSnapshotDto? ContextMenuSnapshot { get; set; }

    public GuidesSnapshotDto? GuidesSnapshot { get; set; }

    public ShapeStatesSnapshotDto? ShapeStatesSnapshot { get; set; }

    public TriggersSnapshotDto? TriggersSnapshot { get; set; }

    public TriggerWizardSnapshotDto? TriggerWizardSnapshot { get; set; }

    public GallerySnapshotDto? GallerySnapshot { get; set; }
}
