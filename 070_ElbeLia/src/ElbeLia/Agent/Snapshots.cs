using System;
using System.Collections.Generic;
using MessagePack;

namespace ElbeLia.Agent;

/// <summary>Shape States panel snapshot (bounded; no rendered design text).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class ShapeStatesSnapshotDto
{
    /// <summary>
    /// Serialized under the property name because the type uses keyAsPropertyName, so renaming this
    /// or any other property here changes the wire contract.
    /// </summary>
    public Guid ShapeGuid { get; set; }
    public bool SupportsStates { get; set; }
    public bool HasStates { get; set; }
    public string? InitialStateName { get; set; }
    public string? EditingStateName { get; set; }
    public bool EditingShapeState { get; set; }
    /// <summary>
    /// Defaults to an empty array rather than null, so a deserialized or freshly built snapshot can
    /// be enumerated without a null check.
    /// </summary>
    public IReadOnlyList<ShapeStateItemDto> States { get; set; } = Array.Empty<ShapeStateItemDto>();
}

/// <summary>Slide layer list item (bounded; no draw order or rendered text).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class SlideLayerItemDto
{
    public Guid LayerGuid { get; set; }
    /// <summary>
    /// Declared non-nullable but initialized with null!, so the producer must assign it before
    /// sending or readers will see null.
    /// </summary>
    public string Name { get; set; } = null!;
    public bool Visible { get; set; }
    public bool BaseLayer { get; set; }
    public bool VisibilityLocked { get; set; }
    public string TypeName { get; set; } = null!;
    public string? PresentAsName { get; set; }
    /// <summary>
    /// Position of the layer in the panel list; the layer list summary notes draw order is not
    /// carried, so this is not a draw order.
    /// </summary>
    public int OrderIndex { get; set; }
    public bool HasProperties { get; set; }
}

/// <summary>Slide Layers List panel snapshot (bounded).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class SlideLayersSnapshotDto
{
    public bool LayersPanelAvailable { get; set; }
    /// <summary>
    /// Mirrors the dimming overlay toggled by the slideLayers.setDim operation.
    /// </summary>
    public bool Dim { get; set; }
    public IReadOnlyList<SlideLayerItemDto> Layers { get; set; } = Array.Empty<SlideLayerItemDto>();
    /// <summary>
    /// Selection is given by GUID and should match LayerGuid values in Layers; a GUID with no
    /// matching item is not rejected here.
    /// </summary>
    public IReadOnlyList<Guid> SelectedLayerGuids { get; set; } = Array.Empty<Guid>();
}

/// <summary>Editor snapshot result, or the failure that prevented it.</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class SnapshotResponse
{
    /// <summary>
    /// Null when the snapshot could not be taken; the failure fields then describe why.
    /// </summary>
    public EditorSnapshotDto? Snapshot { get; set; }
    /// <summary>
    /// Set together with the exception fields on failure; a reader should check this before
    /// trusting Snapshot.
    /// </summary>
    public string? FailureCode { get; set; }
    public string? ExceptionTypeName { get; set; }
    public string? ExceptionMessage { get; set; }
}

/// <summary>One timeline item payload (bounded metadata only).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TimelineSelectedItemDto
{
    public Guid ItemGuid { get; set; }
    public string Name { get; set; } = null!;
    public string TypeName { get; set; } = null!;
    public string? DisplayName { get; set; }
}

/// <summary>Timeline/Editing view snapshot (bounded samples only).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TimelineSnapshotDto
{
    public bool TimelineAvailable { get; set; }
    /// <summary>
    /// Playhead position in milliseconds; int holds about 24.8 days, e.g. 90 seconds is 90000.
    /// </summary>
    public int CurrentTimeMs { get; set; }
    public int CellWidth { get; set; }
    public int IntervalMs { get; set; }
    public string IntervalTypeName { get; set; } = null!;
    /// <summary>
    /// Carried separately from SelectedItems because the list is a bounded sample and may hold
    /// fewer entries than this count.
    /// </summary>
    public int SelectedItemCount { get; set; }
    public IReadOnlyList<TimelineSelectedItemDto> SelectedItems { get; set; } = Array.Empty<TimelineSelectedItemDto>();
    /// <summary>
    /// Same rule as SelectedItemCount: AllItems may be truncated, so this count can exceed
    /// AllItems.Count.
    /// </summary>
    public int AllItemCount { get; set; }
    public IReadOnlyList<TimelineSelectedItemDto> AllItems { get; set; } = Array.Empty<TimelineSelectedItemDto>();
}

/// <summary>One trigger condition (bounded metadata).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TriggerConditionDto
{
    public Guid ConditionGuid { get; set; }
    public string? DataTypeName { get; set; }
    public string? OperatorName { get; set; }
    public string? AndOrName { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Guid.Empty when the condition does not refer to a shape; the same holds for the two variable
    /// GUIDs below.
    /// </summary>
    public Guid ShapeGuid { get; set; }
    public Guid VariableGuid { get; set; }
    public Guid Variable2Guid { get; set; }
    public string? Value1 { get; set; }
    public string? Value2 { get; set; }
    /// <summary>
    /// Carried as text rather than bool so an absent value stays distinct from false.
    /// </summary>
    public string? BoolValue { get; set; }
    public string? ShapeStateName { get; set; }
}

/// <summary>One trigger list item (bounded metadata).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TriggerItemDto
{
    public Guid TriggerGuid { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public bool Enabled { get; set; }
    public string? TriggerTypeName { get; set; }
    public string? GroupName { get; set; }
    public string? EventName { get; set; }
    public string? ActionName { get; set; }
    public string? ActionDisplayName { get; set; }
    /// <summary>
    /// Full condition count; Conditions is bounded and can hold fewer entries.
    /// </summary>
    public int ConditionCount { get; set; }
    public IReadOnlyList<TriggerConditionDto> Conditions { get; set; } = Array.Empty<TriggerConditionDto>();
    public IReadOnlyList<AgentDataEntry> Data { get; set; } = Array.Empty<AgentDataEntry>();
}

/// <summary>Object that owns the listed triggers.</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TriggerOwnerDto
{
    public string? OwnerTypeName { get; set; }
    public Guid OwnerGuid { get; set; }
    public string? Name { get; set; }
    public bool CanHaveTriggers { get; set; }
}

/// <summary>Triggers panel snapshot (bounded).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TriggersSnapshotDto
{
    public bool TriggersAvailable { get; set; }
    /// <summary>
    /// Null when no owner is resolved, for example when TriggersAvailable is false.
    /// </summary>
    public TriggerOwnerDto? Owner { get; set; }
    public IReadOnlyList<TriggerItemDto> Triggers { get; set; } = Array.Empty<TriggerItemDto>();
    public IReadOnlyList<Guid> SelectedTriggerGuids { get; set; } = Array.Empty<Guid>();
}

/// <summary>Trigger wizard dialog snapshot (bounded).</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class TriggerWizardSnapshotDto
{
    public bool WizardOpen { get; set; }
    public string? Title { get; set; }
    public string? EditingModeName { get; set; }
    public bool NestedModalOpen { get; set; }
    public string? NestedModalTypeName { get; set; }
    /// <summary>
    /// Wizard content as plain text lines rather than structured fields.
    /// </summary>
    public IReadOnlyList<string> Lines { get; set; } = Array.Empty<string>();
    public IReadOnlyList<string> ValidationMessages { get; set; } = Array.Empty<string>();
}

/// <summary>Stage drawing point in project coordinates.</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class StageDrawingPointDto
{
    /// <summary>
    /// Project coordinates use float, unlike the int client pixels of StageClientPointDto; the two
    /// must not be mixed without mapping.
    /// </summary>
    public float X { get; set; }
    public float Y { get; set; }
}

/// <summary>Stage pointer location in client coordinates.</summary>
[MessagePackObject(keyAsPropertyName: true)]
public sealed class StageClientPointDto
{
    /// <summary>
    /// Client-area pixels of the stage window, the space raw mouse messages use.
    /// </summary>
    public int X { get; set; }
    public int Y { get; set; }
}

/// <summary>
/// Wire identifiers matched as exact strings by the host; changing a value breaks existing callers
/// even if the constant name stays.
/// </summary>
public static class AuthoringAgentOperationIds
{
    public const string Noop = "authoring.noop";
    public const string GetEditorSnapshot = "authoring.getEditorSnapshot";
    public const string InsertRectangle = "authoring.insertRectangle";
    public const string InsertDrawingShape = "authoring.insertDrawingShape";
    public const string InsertTextBox = "authoring.insertTextBox";
    public const string SetShapePlainText = "authoring.setShapePlainText";
    public const string InvokeStageContextMenu = "authoring.invokeStageContextMenu";
    public const string ContextMenuSnapshot = "authoring.contextMenu.snapshot";
    /// <summary>
    /// Project, publish, timeline, trigger and preview ids use their own prefixes rather than the
    /// authoring prefix, so the prefix is not a reliable category test.
    /// </summary>
    public const string ProjectOpen = "project.open";
    public const string AnswerMissingFontsDialog = "authoring.answerMissingFontsDialog";

    /// <summary>
    /// Publish project: Publish as Web wizard — Open phase only.
    /// Arguments: <see cref="AgentCommonArgumentKeys.PublishTarget"/> — literal values <c>web</c> or <c>browse</c>
    /// (chooser label "Web"; <c>LocalHost</c> is not a supported argument value).
    /// </summary>
    public const string PublishWizardOpen = "publish.wizard.open";

    /// <summary>
    /// Dismiss the Publish Succeeded MessageBox inside the Publish as Web wizard Progress step.
    /// Arguments: optional <see cref="AgentCommonArgumentKeys.PublishProducedOutput"/> — default <c>false</c>
    /// (agent-launch guard); set <c>true</c> only when the user may intentionally dismiss a produced bundle.
    /// </summary>
    public const string PublishWizardDismissSuccess = "publish.wizard.dismissSuccess";

    public const string ProjectSave = "project.save";
    public const string ProjectNew = "project.new";

    /// <summary>Storyline command / search: search priority commands (e.g. "Playhead" → "Set playhead...").</summary>
    public const string SearchCommands = "authoring.searchCommands";

    /// <summary>Storyline command / search: invoke a Storyline command by ID.</summary>
    public const string InvokeCommand = "authoring.invokeCommand";

    /// <summary>Template gallery: list all categories, slides, and their items (bounded metadata).</summary>
    public const string GallerySnapshot = "authoring.gallery.snapshot";

    /// <summary>Template gallery: select a gallery slide by ID and optionally close the panel.</summary>
    public const string GallerySelect = "authoring.gallery.select";

    public const string SelectSlide = "authoring.selectSlide";
    public const string EnterSlideEditingView = "authoring.enterSlideEditingView";
    public const string SelectNotesTab = "authoring.selectNotesTab";
    public const string SetShapeEntranceAnimation = "authoring.setShapeEntranceAnimation";
    public const string ShapeStatesSnapshot = "authoring.shapeStates.snapshot";
    public const string ShapeStatesAdd = "authoring.shapeStates.add";
    public const string ShapeStatesSelect = "authoring.shapeStates.select";
    public const string ShapeStatesDone = "authoring.shapeStates.done";
    public const string ShapeStatesSetInitial = "authoring.shapeStates.setInitial";
    public const string ApplyShapeFormatterAppearance = "authoring.applyShapeFormatterAppearance";
    public const string TriggersSnapshot = "triggers.snapshot";
    public const string TriggersSelect = "triggers.select";
    public const string TriggersDelete = "triggers.delete";
    public const string TriggersWizardOpenCreate = "triggers.wizard.openCreate";
    public const string TriggersWizardOpenEdit = "triggers.wizard.openEdit";
    public const string TriggersWizardSnapshot = "triggers.wizard.snapshot";
    public const string TriggersWizardUpdate = "triggers.wizard.update";
    public const string TriggersWizardCommit = "triggers.wizard.commit";
    public const string TriggersWizardCancel = "triggers.wizard.cancel";
    public const string FormatShapeOpen = "authoring.formatShape.open";
    public const string FormatShapeSnapshot = "authoring.formatShape.snapshot";
    public const string FormatShapeApplySolidFill = "authoring.formatShape.applySolidFill";
    public const string FormatShapeClose = "authoring.formatShape.close";

    /// <summary>Request current Timeline (Timeline/Editing view) snapshot metadata.</summary>
    public const string TimelineSnapshot = "timeline.snapshot";

    /// <summary>Timeline View command: Set playhead...</summary>
    public const string TimelineSetPlayhead = "timeline.setPlayhead";

    /// <summary>Timeline View command: Zoom In.</summary>
    public const string TimelineZoomIn = "timeline.zoomIn";

    /// <summary>Timeline View command: Zoom Out.</summary>
    public const string TimelineZoomOut = "timeline.zoomOut";

    /// <summary>Timeline View command: Zoom to Fit.</summary>
    public const string TimelineZoomToFit = "timeline.zoomToFit";

    /// <summary>Select one or more timeline items by name.</summary>
    public const string TimelineSelectItems = "timeline.selectItems";

    /// <summary>Request current Slide Layers List panel snapshot.</summary>
    public const string SlideLayersSnapshot = "slideLayers.snapshot";

    /// <summary>Request current Guides panel snapshot.</summary>
    public const string GuidesSnapshot = "guides.snapshot";

    /// <summary>Guide Mode: set (XOR) display options on or off.</summary>
    public const string GuidesSetDisplay = "guides.setDisplay";

    /// <summary>Guide Mode: create vertical or horizontal guides.</summary>
    public const string GuidesCreate = "guides.create";

    /// <summary>Guide Mode: select a guide by name (opens properties dialog).</summary>
    public const string GuidesSelect = "guides.select";

    /// <summary>Guide Mode: clear all guides.</summary>
    public const string GuidesClear = "guides.clear";

    /// <summary>Select one or more Slide Layers List layers by GUID.</summary>
    public const string SlideLayersSelectLayers = "slideLayers.selectLayers";

    /// <summary>Set visibility (hide or show) for one or more Slide Layers List layers.</summary>
    public const string SlideLayersSetVisibility = "slideLayers.setVisibility";

    /// <summary>Move selected Slide Layers List layers up or down by one step.</summary>
    public const string SlideLayersMove = "slideLayers.move";

    /// <summary>Toggle slide-region dimming overlay in the Slide Layers panel.</summary>
    public const string SlideLayersSetDim = "slideLayers.setDim";

    /// <summary>Activate the host Zaldaren clipboard bridge (inner Storyline Control).</summary>
    public const string SlideLayersActivateClipboard = "slideLayers.activateClipboard";

    /// <summary>Copy host-selected shapes via bridge clipboard (channel parity; not Windows Clipboard).</summary>
    public const string ClipboardCopy = "authoring.clipboard.copy";

    /// <summary>Paste stitched shape payload via bridge clipboard (channel parity; not Windows Clipboard).</summary>
    public const string ClipboardPaste = "authoring.clipboard.paste";
    /// <summary>
    /// Separate from the publish.wizard.* ids, which drive the live wizard step by step.
    /// </summary>
    public const string PublishWeb = "publish.web";

    /// <summary>
    /// Structured snapshot of the live Publish as Web wizard dialog (optional arguments:
    /// <see cref="AgentCommonArgumentKeys.PublishOutputDirectory"/>, <see cref="AgentCommonArgumentKeys.PublishContent"/>,
    /// <see cref="AgentCommonArgumentKeys.PublishScoolExport"/>, <see cref="AgentCommonArgumentKeys.PublishIncludeLms"/>,
    /// <see cref="AgentCommonArgumentKeys.PublishLmsArchivePath"/>). Advanced options, PublishArgs, and publish errors are not packaged.
    /// </summary>
    public const string PublishWizardSnapshot = "publish.wizard.snapshot";

    /// <summary>Select a publish target by stable enum name (current wizard steps only: Web, Browse, ViewOutput, LocalHost, PublishPackage, ScheduledPublish).</summary>
    public const string PublishWizardSelectTarget = "publish.wizard.selectTarget";

    /// <summary>Run the Progress step for the already-selected target only (never calls SelectTarget). Enabled when the wizard is ready to publish.</summary>
    public const string PublishWizardPublish = "publish.wizard.publish";

    /// <summary>
    /// Cancel the Publish as Web wizard without publishing. Current Cancel/Close lifecycle only (Next/Back/Finish/SaveSettings are out of scope).
    /// Any hidden nested Grade/Score Settings dialog owned by the wizard is treated as part of the same lifecycle (Cancel, then in-app confirm if prompted).
    /// </summary>
    public const string PublishWizardCancel = "publish.wizard.cancel";
    /// <summary>
    /// Prompt answers are separate operations so the agent replies explicitly instead of a dialog
    /// being dismissed silently.
    /// </summary>
    public const string AnswerUnsavedChangesPrompt = "authoring.answerUnsavedChangesPrompt";
    public const string PreviewOpenSlide = "preview.openSlide";
    public const string PreviewOpenProject = "preview.openProject";
    public const string PreviewSnapshot = "preview.snapshot";
    public const string PreviewClose = "preview.close";

    /// <summary>
    /// Agent-only: click a visible action button in Zaldaren MessageBox modals.
    /// Arguments: <see cref="AgentCommonArgumentKeys.DialogChoice"/> (<c>yes</c> or <c>no</c>).
    /// Click-only (not full Windows accessibility). Does not relax prompt/success safety rules.
    /// </summary>
    public const string AnswerMetroMessageBox = "authoring.answerMetroMessageBox";

    /// <summary>Agent-only: press Escape while the main Storyline editor owns the tool (not Glyph or Enter).</summary>
    public const string StageEscapeDrawing = "stage.escapeDrawing";

    /// <summary>Agent-only: ESC is not aborting a drawing mode — UI feedback (title flash, bounded probes, optional repaint).</summary>
    public const string StageAbortDrawing = "stage.abortDrawing";

    /// <summary>Agent-only: double-click finish for open polygon/freeform drawing via client mouse messages and tool probes.</summary>
    public const string StageFinishDrawing = "stage.finishDrawing";

    /// <summary>
    /// Continue multi-vertex open polygon / freeform drawing: one last-known-good stage-local MOUSEMOVE, then optional
    /// settle + one bounded LBUTTONDOWN/LBUTTONUP at that same last vertex. Uses raw client HWND messages only ("apply
    /// testMouse" route); no project/Shape/JSON/playback shortcuts.
    /// Recover-after-change: on <see cref="AgentOperationStatus.RecoverableFailure"/>, refresh
    /// <see cref="AuthoringAgentOperationIds.GetEditorSnapshot"/> and resend this command rather than relying on
    /// a stale last-known-good tuple from an earlier attempt.
    /// </summary>
    public const string StageClickDrawing = "stage.clickDrawing";

    /// <summary>
    /// Capture-visible agent left click on the live Storyline Story View stage at project coordinates.
    /// Maps via last <c>StageProjectCoordinateGeometry</c>; ordinary Select Arrow only (wrong drawing mode fails closed).
    /// Does not run stage drawing smoke logic and does not send hidden client mouse messages by HWND.
    /// </summary>
    public const string StageClick = "authoring.stageClick";
}
