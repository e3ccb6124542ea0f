using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MessagePack;

namespace ElbeLia.Agent;

/// <summary>
/// Advanced/supportability DTO for key-value diagnostic entries. Not exposed through practitioner tool inputs.
/// </summary>
[MessagePackObject(true)]
public sealed class AgentDataEntry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AgentDataEntry"/> class with the specified key and value.
    /// </summary>
    /// <param name="key">The unique identifier associated with the agent data entry.</param>
    /// <param name="value">The value to associate with the key.</param>
    [SerializationConstructor]
    public AgentDataEntry(string key, string value)
    {
        // Both values are stored as given, including null. The serialization constructor is used
        // on deserialize, so the parameter names must match the Key and Value property names.
        Key = key;
        Value = value;
    }

    /// <summary>
    /// Gets the key of this entry.
    /// </summary>
    public string Key { get; }

    /// <summary>
    /// Gets the value associated with this instance.
    /// </summary>
    public string Value { get; }
}

/// <summary>
/// Uses string-keyed MessagePack, so property names are the wire keys and renaming one breaks older
/// readers.
/// </summary>
[MessagePackObject(true)]
public sealed class AgentOperationRequest
{
    /// <summary>
    /// HTTP route operation identifier from operation-catalog.json; must match the call path.
    /// </summary>
    public string OperationId { get; set; }

    /// <summary>
    /// Optional diagnostics correlation id echoed to the Storyline runtime and captured in bundles.
    /// </summary>
    public Guid? CorrelationId { get; set; }

    /// <summary>
    /// Optional operation step index for captures built from multiple in-process steps.
    /// </summary>
    public int? StepIndex { get; set; }

    /// <summary>
    /// Optional JSON object payload for operations that need strongly typed request fields.
    /// </summary>
    public string PayloadJson { get; set; }
}

/// <summary>
/// Result envelope for one operation. For any one operation, at most one of the per-operation
/// snapshot properties is set, and the rest stay null.
/// </summary>
[MessagePackObject(true)]
public sealed class AgentOperationResult
{
    /// <summary>
    /// Echoed <see cref="AgentOperationRequest.OperationId" /> (set by the runtime command pump).
    /// </summary>
    public string OperationId { get; set; }

    /// <summary>
    /// False both for failed commands and for the NotAvailable case, which are told apart by
    /// FailureCode.
    /// </summary>
    public bool Succeeded { get; set; }

    /// <summary>
    /// Wall time for the command on the Storyline process (server-measured).
    /// </summary>
    public long DurationMs { get; set; }

    /// <summary>
    /// Stable diagnostic failure code; not suitable as an exception-equivalence key by itself.
    /// </summary>
    public string FailureCode { get; set; }

    /// <summary>
    /// Exception CLR type name at the outer wrap (if failed).
    /// </summary>
    public string ExceptionTypeName { get; set; }

    /// <summary>
    /// Outer exception message, set together with ExceptionTypeName when the command fails.
    /// </summary>
    public string ExceptionMessage { get; set; }

    /// <summary>
    /// Selected string keys from <see cref="Exception.Data" /> for diagnostics.
    /// </summary>
    public IReadOnlyList<AgentDataEntry> ExceptionData { get; set; }

    /// <summary>
    /// Overview after the operation; when building that snapshot itself throws,
    /// the snapshot producer types are recorded in diagnostics while operation status remains unaffected.
    /// </summary>
    public EditorSnapshotDto Snapshot { get; set; }

    /// <summary>
    /// Set only by <c>commands.search</c>: curated command palette matches.
    /// </summary>
    public IReadOnlyList<CommandSearchMatchDto> CommandSearchMatches { get; set; }

    /// <summary>
    /// Reports whether running the command through a modal was deferred rather than completed
    /// inside this call.
    /// </summary>
    public bool ModalExecuteDeferred { get; set; }

    /// <summary>
    /// Set only by <c>publish.wizard.snapshot</c>: current expanded publish wizard content state.
    /// </summary>
    public PublishWizardSnapshotDto PublishWizardSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>timeline.snapshot</c>: safe diagnostic timeline state beyond <see cref="EditorSnapshotDto" />.
    /// </summary>
    public TimelineSnapshotDto TimelineSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>publish.web.run-headless</c>: whether a success dialog was scheduled.
    /// </summary>
    public PublishWebResultDto PublishWebResult { get; set; }

    /// <summary>
    /// Set only by <c>format.shape.snapshot</c>: modeless Format Shape dialog options-panel state.
    /// </summary>
    public FormatShapeSnapshotDto FormatShapeSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>preview.snapshot</c>: read-only software-preview lifecycle counters (T04).
    /// </summary>
    public PreviewSnapshotDto PreviewSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>slide.layers.snapshot</c>: Layers, Interactions, Backdrop accordions (design T05).
    /// </summary>
    public SlideLayersSnapshotDto SlideLayersSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>context.menu.snapshot</c>: DevExpress popup flyout tree for the current authoring surface (T06).
    /// </summary>
    public ContextMenuSnapshotDto ContextMenuSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>guides.snapshot</c>: guide presence (not coordinate geometry) from
    /// the <c>Ruler</c> control (design T08).
    /// </summary>
    public GuidesSnapshotDto GuidesSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>shape.states.snapshot</c>: Layers &gt; States accordion rows and edit/drag-drop toggles (design T09).
    /// </summary>
    public ShapeStatesSnapshotDto ShapeStatesSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>triggers.snapshot</c>: Layers &gt; Interactions &gt; Triggers accordion rows (design T10).
    /// </summary>
    public TriggersSnapshotDto TriggersSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>trigger.wizard.snapshot</c>: in-place Layers &gt; Interactions &gt; Triggers editing-mode wizard
    /// (<c>UCTriggerList</c> + <c>UCTriggerWizard</c> + the nested Inspect Trigger / Share / Delete modals) (design T10).
    /// </summary>
    public TriggerWizardSnapshotDto TriggerWizardSnapshot { get; set; }

    /// <summary>
    /// Set only by <c>gallery.snapshot</c>: search-gallery contents and current selection.
    /// </summary>
    public GallerySnapshotDto GallerySnapshot { get; set; }

    /// <summary>
    /// Builds a failed result with the fixed code feature_unavailable and no duration, exception or
    /// snapshot, for operations this runtime cannot run.
    /// </summary>
    public static AgentOperationResult NotAvailable(string operationId)
    {
        return new AgentOperationResult
        {
            OperationId = operationId,
            Succeeded = false,
            FailureCode = "feature_unavailable"
        };
    }
}

/// <summary>
/// Stable derived agent-parity operation list produced from <c>operation-catalog.json</c> (contract version 0.2).
/// </summary>
public static class AuthoringAgentOperationCatalog
{
    /// <summary>
    /// Matched by suffix because the manifest name begins with the assembly's default namespace.
    /// </summary>
    private const string ResourceNameSuffix = ".Catalog.authoring-agent-operations.json";

    /// <summary>
    /// Returns the embedded catalog text each time it is called, with no caching, reading the
    /// stream to the end.
    /// </summary>
    public static string GetJson()
    {
        Assembly assembly = typeof(AuthoringAgentOperationCatalog).Assembly;
        // SingleOrDefault throws if two resources end with the suffix, so there must be only one
        // embedded catalog file.
        string resourceName = assembly.GetManifestResourceNames()
            .SingleOrDefault(name => name.EndsWith(ResourceNameSuffix, StringComparison.Ordinal));

        // A missing resource is reported as a clear error rather than a null text.
        if (resourceName == null)
        {
            throw new InvalidOperationException("Could not find embedded authoring agent operation catalog.");
        }

        using Stream stream = assembly.GetManifestResourceStream(resourceName)
            ?? throw new InvalidOperationException("Could not open embedded authoring agent operation catalog.");
        // StreamReader detects a BOM and otherwise decodes the text as UTF-8.
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}

[MessagePackObject(true)]
public sealed class AgentRuntimeIdentityDto
{
    public int ProcessId { get; set; }

    public string ExecutablePath { get; set; }

    public string AssemblyVersion { get; set; }

    public string InformationalVersion { get; set; }

    public string RuntimeVersion { get; set; }
}

/// <summary>
/// The version is kept in one place so that snapshot ContractVersion strings can be compared with
/// it.
/// </summary>
public static class AuthoringAgentContractVersion
{
    public const int Major = 0;
    public const int Minor = 2;

    /// <summary>
    /// Formatted as major.minor, so with Major 0 and Minor 2 the result is "0.2".
    /// </summary>
    public static string Current => $"{Major}.{Minor}";
}

/// <summary>
/// One captured step in an authoring-agent repro bundle.
/// </summary>
[MessagePackObject(true)]
public sealed class AuthoringAgentReproStepRecord
{
    public int StepIndex { get; set; }

    public string OperationId { get; set; }

    public AgentOperationResult OperationResult { get; set; }

    public EditorSnapshotDto SnapshotAfter { get; set; }
}

/// <summary>
/// One row from the Free Form command search surface (strict mirror fields; no derived display text).
/// </summary>
[MessagePackObject(true)]
public sealed class CommandSearchMatchDto
{
    public string RegistrationName { get; set; }

    public string CommandTypeName { get; set; }

    public string Text { get; set; }

    public string ToolTipTitle { get; set; }

    public string Tooltip { get; set; }

    public bool Enabled { get; set; }

    public int MatchScore { get; set; }
}

/// <summary>
/// One DevExpress popup menu item row along the flyout path from the root context menu (engineering T06).
/// </summary>
[MessagePackObject(true)]
public sealed class ContextMenuItemDto
{
    /// <summary>
    /// Ordinal breadcrumb of item indices from the root menu (e.g. <c>0/2/1</c>).
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// Verbatim menu item <c>BarItemLink.Caption</c>.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Verbatim command <c>RegistrationName</c> when resolved.
    /// </summary>
    public string RegistrationName { get; set; }

    public string CommandTypeName { get; set; }

    public bool Enabled { get; set; }

    public bool Visible { get; set; }

    /// <summary>
    /// Depth in the flyout chain; 0 for root menu items.
    /// </summary>
    public int Depth { get; set; }
}

/// <summary>
/// Snapshot of the authoring view&#39;s DevExpress popup context menu (root and expanded submenu items) — read only (engineering T06).
/// Anchored to <c>UCStage</c> or a specific thumbnail variant; the native popup is opened by the native probe when the variant differs from the current host.
/// </summary>
[MessagePackObject(true)]
public sealed class ContextMenuSnapshotDto
{
    /// <summary>
    /// <c>design</c> for the storyboard designer or <c>preview</c> for preview-authoring host.
    /// </summary>
    public string Surface { get; set; }

    /// <summary>
    /// <c>Design</c> or <c>Preview</c> for <c>UCStageThumbnail</c>, or null for <c>UCStage</c> main stage.
    /// </summary>
    public string Variant { get; set; }

    /// <summary>
    /// WinForms property name <c>StoryboardMenu</c> on <c>UCStageThumbnail</c>, or null for <c>UCStage</c>.
    /// </summary>
    public string StoryboardMenu { get; set; }

    /// <summary>
    /// Screen X the popup should track (agent-only; not serialized on <see cref="EditorSnapshotDto" />).
    /// </summary>
    public int? AnchorClientX { get; set; }

    /// <summary>
    /// Screen Y the popup should track (agent-only; not serialized on <see cref="EditorSnapshotDto" />).
    /// </summary>
    public int? AnchorClientY { get; set; }

    /// <summary>
    /// Resolved surface variant for DESIGN <c>focused</c> anchoring: <c>Design</c> or <c>Preview</c> (design-or-preview only).
    /// </summary>
    public string ResolvedStageVariant { get; set; }

    /// <summary>
    /// Items from every expanded level are listed in one flat list, and Path and Depth rebuild the
    /// tree from them.
    /// </summary>
    public IReadOnlyList<ContextMenuItemDto> Items { get; set; }
}

/// <summary>
/// Overview of editor state that is attached to operation results and to repro steps.
/// </summary>
[MessagePackObject(true)]
public sealed class EditorSnapshotDto
{
    public AgentRuntimeIdentityDto RuntimeIdentity { get; set; }

    public bool HasProject { get; set; }

    public bool HasBlockingDialog { get; set; }

    public bool IsReadyForEditing { get; set; }

    public bool IsProjectLoading { get; set; }

    public bool IsCommandRunning { get; set; }

    public bool IsCommandUpdating { get; set; }

    /// <summary>
    /// Unsigned, so the count of pending command events can never be negative.
    /// </summary>
    public uint PendingCommandEvents { get; set; }

    public ProjectOpenStatusDto ProjectOpen { get; set; }

    public MissingFontsModalDto MissingFontsModal { get; set; }

    /// <summary>
    /// Expected to carry AuthoringAgentContractVersion.Current so that mismatched agents can be
    /// detected.
    /// </summary>
    public string ContractVersion { get; set; }

    /// <summary>
    /// Guid.Empty when no project is open, because this is a non-nullable value type.
    /// </summary>
    public Guid ProjectGuid { get; set; }

    public string ProjectFilePath { get; set; }

    public bool ProjectIsDirty { get; set; }

    public bool ProjectIsNew { get; set; }

    public string CurrentViewName { get; set; }

    public Guid CurrentSlideGuid { get; set; }

    public IReadOnlyList<Guid> SelectedSlideIds { get; set; }

    public IReadOnlyList<Guid> SelectedSceneIds { get; set; }

    /// <summary>
    /// Kept next to the id list so that the count is still available when the list is null.
    /// </summary>
    public int SelectedSlideCount { get; set; }

    public int SelectedSceneCount { get; set; }

    public bool PictureSelected { get; set; }

    public int InvalidSelectedSlideCount { get; set; }

    public IReadOnlyList<Guid> InvalidSelectedSlideIds { get; set; }

    public string StageModeName { get; set; }

    public string StageDrawStyleName { get; set; }

    public bool StageIsInserting { get; set; }

    public IReadOnlyList<Guid> SelectedShapeIds { get; set; }

    public int SelectedShapeCount { get; set; }

    public bool EditingShapeState { get; set; }

    public int TimelineSelectedItemCount { get; set; }

    public int MainFormView { get; set; }

    public MetroMessageBoxModalDto MetroMessageBoxModal { get; set; }

    public bool StageIsAddingNewShape { get; set; }

    public IReadOnlyList<StageDrawingPointDto> StageDrawingPoints { get; set; }
}

/// <summary>
/// Channel-2 non-modal Publish wizard mirror for the fixed pointed-file publish surface. The surface is titled
/// "Publish {project name}" (the project title comes from the open project's file name); the legacy header steps
/// remain as coarse <see cref="Phase" /> values so prior agent automation keeps working.
/// </summary>
[MessagePackObject(true)]
public sealed class PublishWizardSnapshotDto
{
    /// <summary>
    /// The publish surface is open (test-mode the publish UC is materialized under the fixed publish root;
    /// interactive the publish window is visible).
    /// </summary>
    public bool WizardOpen { get; set; }

    /// <summary>
    /// Combo entries for <c>publish.select-target</c>, in combo order (legacy field, retained).
    /// </summary>
    public IReadOnlyList<string> TargetInvariantNames { get; set; }

    /// <summary>
    /// Current target invariant name, or null.
    /// </summary>
    public string ActiveInvariantTargetName { get; set; }

    /// <summary>
    /// Whether a publish is currently in progress.
    /// </summary>
    public bool PublishingInProgress { get; set; }

    /// <summary>
    /// Whether the Publish action is enabled by the page validation model.
    /// </summary>
    public bool PublishButtonEnabled { get; set; }

    /// <summary>
    /// Whether the DevExpress dialog popup is visible over the publish surface.
    /// </summary>
    public bool PublishSuccessDialogOpen { get; set; }

    /// <summary>
    /// Legacy coarse publish lifecycle: <c>closed</c> | <c>ready</c> | <c>publishing</c> | <c>complete</c>.
    /// Kept for existing agent automation.
    /// </summary>
    public string Phase { get; set; } = "closed";

    /// <summary>
    /// Where the publish output was written, or an empty string before any output.
    /// </summary>
    public string OutputDirectory { get; set; } = string.Empty;

    /// <summary>
    /// Files written under the publish base directory, as base-relative POSIX paths, recursively.
    /// Empty before publish.
    /// </summary>
    public IReadOnlyList<string> OutputFiles { get; set; } = Array.Empty<string>();
}

/// <summary>
/// Publish result fields for <c>publish.web.run-headless</c> (test-only seam).
/// </summary>
[MessagePackObject(true)]
public sealed class PublishWebResultDto
{
    /// <summary>
    /// Whether the optional success (<c>XtraMessageBox</c>) was scheduled.
    /// </summary>
    public bool PublishDialogOpenScheduled { get; set; }
}

/// <summary>
/// Format Shape dialog panel state for <c>format.shape.snapshot</c> (read-only; T01).
/// </summary>
[MessagePackObject(true)]
public sealed class FormatShapeSnapshotDto
{
    /// <summary>
    /// <c>true</c> when the cached Format Shape dialog exists, is visible, and not disposed.
    /// </summary>
    public bool DialogOpen { get; set; }

    /// <summary>
    /// Zero-based <c>XtraTabControl.SelectedTabPageIndex</c>; 0 when the dialog is closed.
    /// </summary>
    public int ActiveTabIndex { get; set; }

    /// <summary>
    /// Runtime CLR type name of the active drawing tool instance; null when the dialog is closed or no tool type maps.
    /// </summary>
    public string ActiveToolTypeName { get; set; }
}

/// <summary>
/// One gallery row in the search-gallery snapshot.
/// </summary>
[MessagePackObject(true)]
public sealed class GalleryItemDto
{
    /// <summary>
    /// Stable item value such as an asset id, adaptation id, transition id, or layout id.
    /// </summary>
    public string ItemId { get; set; }

    /// <summary>
    /// Displayed item name.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Whether the gallery&#39;s current selection is this item.
    /// </summary>
    public bool Selected { get; set; }

    /// <summary>
    /// Whether the item is selectable (assets can be disabled by target adaptations).
    /// </summary>
    public bool Enabled { get; set; }
}

/// <summary>
/// Snapshot of the visible Search Gallery: header, item list, and optional second level.
/// </summary>
[MessagePackObject(true)]
public sealed class GallerySnapshotDto
{
    /// <summary>
    /// Current gallery kind: <c>assets</c>, <c>adaptations</c>, <c>transitions</c>, or <c>layouts</c>.
    /// </summary>
    public string Gallery { get; set; }

    /// <summary>
    /// The current item selection.
    /// </summary>
    public string SelectedItemId { get; set; }

    /// <summary>
    /// Layout gallery only: the currently-selected layout option id.
    /// </summary>
    public string SelectedOptionId { get; set; }

    /// <summary>
    /// Gallery rows, in display order.
    /// </summary>
    public IReadOnlyList<GalleryItemDto> Items { get; set; }

    /// <summary>
    /// Layout gallery only: the second-level options for the selected layout.
    /// </summary>
    public IReadOnlyList<GalleryItemDto> Options { get; set; }
}

/// <summary>
/// Normalized guide reference used by the optional guides snapshot fields.
/// </summary>
[MessagePackObject(true)]
public sealed class GuideRefDto
{
    /// <summary>
    /// Orientation is free text in this contract, and no value set is enforced here.
    /// </summary>
    public string Orientation { get; set; }

    public int Position { get; set; }
}

/// <summary>
/// Read-only guide presence extension for the ruler/stage manager (design T08).
/// </summary>
[MessagePackObject(true)]
public sealed class GuidesSnapshotDto
{
    /// <summary>
    /// <c>Ruler.ShowGuides</c> (design spelling <c>showGuides</c>).
    /// </summary>
    public bool ShowGuides { get; set; }

    /// <summary>
    /// <c>Ruler.LockGuides</c> (design spelling <c>lockGuides</c>; reflects current ruler state).
    /// </summary>
    public bool LockGuides { get; set; }

    /// <summary>
    /// One entry per <c>Ruler.VGuides</c>, in collection order.
    /// </summary>
    public IReadOnlyList<int> VerticalPositions { get; set; }

    /// <summary>
    /// One entry per <c>Ruler.HGuides</c>, in collection order.
    /// </summary>
    public IReadOnlyList<int> HorizontalPositions { get; set; }

    /// <summary>
    /// <c>Ruler.SelectedGuide</c>, or null when no guide is selected.
    /// </summary>
    public GuideRefDto SelectedGuide { get; set; }
}

/// <summary>
/// Snapshot shape for an open <c>StoryManagedMessageBox</c> DevExpress dialog over the web authoring host (T02).
/// </summary>
[MessagePackObject(true)]
public sealed class MetroMessageBoxModalDto
{
    /// <summary>
    /// Dialog title text.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Plain text body (HTML tags stripped for agent readability).
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// Design-path button action keys: <c>closeapp</c>, <c>relaunch:noprogress</c>, <c>relaunch:storyboarddesigner</c>, <c>relaunch:learningplategenerator</c>.
    /// </summary>
    public string ButtonsKind { get; set; }

    /// <summary>
    /// Icon discriminator: <c>information</c>, <c>warning</c>, or <c>error</c>.
    /// </summary>
    public string IconKind { get; set; }

    /// <summary>
    /// Buttons in dialog order, each pairing a DialogResult with its label.
    /// </summary>
    public IReadOnlyList<MetroMessageBoxButtonDto> Buttons { get; set; }

    public bool CheckBoxVisible { get; set; }

    public string CheckBoxText { get; set; }

    public bool CheckBoxChecked { get; set; }
}

/// <summary>
/// One DevExpress CommandButton row on a Metro message-box modal.
/// </summary>
[MessagePackObject(true)]
public sealed class MetroMessageBoxButtonDto
{
    /// <summary>
    /// <c>DialogResult</c> emitted when this button is chosen.
    /// </summary>
    public string DialogResult { get; set; }

    /// <summary>
    /// The visible caption of the button, which may differ from its DialogResult name.
    /// </summary>
    public string Label { get; set; }
}

/// <summary>
/// Snapshot shape for an open <c>UCMissingFonts</c> modal over the web authoring host (T02).
/// </summary>
[MessagePackObject(true)]
public sealed class MissingFontsModalDto
{
    /// <summary>
    /// Dialog title text as shown.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Missing font family names (caption only; not labels).
    /// </summary>
    public IReadOnlyList<string> FontNames { get; set; }

    /// <summary>
    /// Always <c>["retry", "close"]</c> on the design path.
    /// </summary>
    public IReadOnlyList<string> AvailableActions { get; set; }
}

/// <summary>
/// Read-only software-preview lifecycle counters for the T04 MVP rewind-crash diagnostic
/// (<c>preview.snapshot</c>). Correlates activations, ready, displayed signals, slide changes, deactivations;
/// does not drive the Storyline-owned preview surface or open Explorer (F39).
/// </summary>
[MessagePackObject(true)]
public sealed class PreviewSnapshotDto
{
    /// <summary>
    /// <c>true</c> when the current authoring view is the Preview view.
    /// </summary>
    public bool AuthoringViewIsPreview { get; set; }

    /// <summary>
    /// <c>true</c> when the web authoring selection is the Preview splitter and <c>WebsiteViewer</c> has taken over
    /// the rendered request context (ControlMode.Normal) — the preview surface DOM is mounted only in this state.
    /// </summary>
    public bool PreviewPlayerReady { get; set; }

    /// <summary>
    /// <c>true</c> when the Preview splitter is the active authoring view and its slide surface is visible.
    /// </summary>
    public bool PreviewSurfaceVisible { get; set; }

    /// <summary>
    /// Connection <c>PlayerMetadata.StartingSlideKey</c> as the web preview HTML is bound,
    /// or empty when the preview URL/context is not known to this editor session.
    /// </summary>
    public string StartingSlideKey { get; set; }

    /// <summary>
    /// Slide currently shown in preview. It is Guid.Empty when none is known, because the type is
    /// not nullable.
    /// </summary>
    public Guid CurrentSlideGuid { get; set; }

    /// <summary>
    /// The identifier used inside the SLIDE_DISPLAYED signal key checked by SlideDisplayedSignal.
    /// </summary>
    public string AbsoluteSlideId { get; set; }

    /// <summary>
    /// Whether the <c>SLIDE_DISPLAYED:{AbsoluteSlideId}</c> log correlation signal is set for the live connection.
    /// </summary>
    public bool SlideDisplayedSignal { get; set; }
}

/// <summary>
/// Disk-backed project open lifecycle (merged from <c>project.open.lifecycle.get</c>).
/// </summary>
[MessagePackObject(true)]
public sealed class ProjectOpenStatusDto
{
    /// <summary>
    /// Correlates a disk-backed open request with its lifecycle status.
    /// </summary>
    public string RequestId { get; set; }

    public string Path { get; set; }

    /// <summary>
    /// Lifecycle status as plain text, with no value set enforced by this type.
    /// </summary>
    public string Status { get; set; }

    /// <summary>
    /// Set when Status reports a failure, and otherwise may be null.
    /// </summary>
    public string FailureCode { get; set; }
}

/// <summary>
/// One row of the Layers &gt; States accordion in shape.states.snapshot.
/// </summary>
[MessagePackObject(true)]
public sealed class ShapeStateItemDto
{
    /// <summary>
    /// Internal state name, as opposed to LocalName, which is the localized display text.
    /// </summary>
    public string Name { get; set; }

    public string LocalName { get; set; }

    public bool IsBuiltIn { get; set; }

    public bool IsDragDrop { get; set; }

    public bool IsDefault { get; set; }

    public bool IsInitial { get; set; }

    /// <summary>
    /// Marks the state currently open for editing, and matches EditorSnapshotDto.EditingShapeState.
    /// </summary>
    public bool IsEditing { get; set; }
}
