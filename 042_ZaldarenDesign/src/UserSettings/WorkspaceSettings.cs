/*
 * Immutable record of workspace preferences, placed in the Workspace settings group by its
 * SettingGroup attribute. The init-only properties carry defaults through their initializers, so
 * changing a setting means creating a new instance, for example with a with-expression.
 */
using System;
using Zaldaren.Design.UI;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.UserSettings;
using Zaldaren.Windows.Forms;
using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.Design.UserSettings;

[SettingGroup(Group = SettingsGroup.Workspace, SectionPath = "Workspace")]
public sealed record WorkspaceSettings
{
    /// <summary>
    /// Holds the same text as the SectionPath given in the attribute above.
    /// </summary>
    public const string SectionPath = "Workspace";

    /// <summary>
    /// Stored view states are plain strings that default to empty rather than null.
    /// </summary>
    public string ErrorListStateWithActions { get; init; } = string.Empty;

    public string AccessibilityIssueListViewState { get; init; } = string.Empty;

    public string SymbolFontName { get; init; } = "Webdings";

    /// <summary>
    /// The default symbol is a space character, used with the Webdings font name and the
    /// CurrencyAndSymbols subset.
    /// </summary>
    public char Symbol { get; init; } = ' ';

    /// <summary>
    /// With no initializer, this takes the enum's zero value.
    /// </summary>
    public SymbolEncoding SymbolEncoding { get; init; }

    public UnicodeSubset SymbolSubset { get; init; } = UnicodeSubset.CurrencyAndSymbols;

    /// <summary>
    /// Every Confirm flag starts true, so each confirmation prompt stays on until it is turned off.
    /// </summary>
    public bool ConfirmSlideLayerDelete { get; init; } = true;

    public bool ConfirmSlideDelete { get; init; } = true;

    public bool ConfirmShapeStateDelete { get; init; } = true;
    public bool ConfirmShapeStateDeleteOnShapeMerge { get; init; } = true;

    public bool ConfirmVariableDelete { get; init; } = true;
    public bool ConfirmTriggerDelete { get; init; } = true;

    public bool ConfirmAudioDelete { get; init; } = true;
    public bool ConfirmClosedCaptionsTranslationExport { get; init; } = true;
    public bool ConfirmAoEol { get; init; } = true;

    public bool ConfirmRecordingDelete { get; init; } = true;

    public string AppOptions { get; init; } = string.Empty;

    public string AudioSettings { get; init; } = string.Empty;

    public string PublishSettings { get; init; } = string.Empty;

    public bool PromptUnpublishableContent { get; init; } = true;

    /// <summary>
    /// Zoom is a percentage, so 100 means actual size. The ratios below are fractions of the
    /// window, for example 0.1 of the width for the left panel.
    /// </summary>
    public float ZoomPercent { get; init; } = 100;

    public float LeftSidePanelWidthRatio { get; init; } = 0.1f;

    public float ThreeSixtyDegreeMediaEditorLeftSidePanelWidthRatio { get; init; } = 0.1f;

    public float BottomSidePanelHeightRatio { get; init; } = 0.2f;

    public float BottomClosablePinnablePanelHeightRatio { get; init; } = 0.2f;

    /// <summary>
    /// The bottom panel starts unpinned and collapsed.
    /// </summary>
    public bool BottomClosablePinnablePanelPinned { get; init; }

    public bool BottomClosablePinnablePanelCollapsed { get; init; } = true;

    public ImageSize ImageSize { get; init; }

    public Guid DefaultPlayerGuid { get; init; } = Guid.Parse("31EE92C5-E2DB-4F28-9F3B-CC6D39CA8867");

    /// <summary>
    /// Resolved for each new instance from the current user's Documents folder, so the default
    /// differs by user and machine.
    /// </summary>
    public string ResourcesFolderLocation { get; init; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

    public bool OpenAccessibilityCheckerFloated { get; init; } = true;
}
