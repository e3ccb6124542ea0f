/*
 * Defines the authoring defaults as an immutable record tied to the "Authoring" section path,
 * where each init-only property carries the value used when configuration gives none. Changes are
 * made by copying with a `with` expression, as the group view model's setters do, rather than by
 * mutation.
 */
using System;
using System.Drawing;
using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

/// <summary>
/// Uses the same Authoring group that the view models pass to their base class.
/// </summary>
[SettingGroup(Group = SettingsGroup.Authoring)]
public record AuthoringSettings
{
	public const string SectionPath = "Authoring";
	public bool NewProjectsUseUpgradedText { get; init; } = true;
	public bool EnhancedTranslation { get; init; } = true;



	public bool ShowGrid { get; init; }
	public bool ShowGuides { get; init; }
	public bool ShowSmartGuides { get; init; } = true;
	public bool LockGuides { get; init; }
	public bool SnapObjectsToGrid { get; init; }
	public bool SnapObjectsToObjects { get; init; } = true;
	public int GridSpacing { get; init; } = 8;
	public bool ShowNotes { get; init; } = true;

	public Guid DefaultThemeGuid { get; init; } = new("{66f4d25e-9437-4af0-93cb-8b939f3b5e87}");

	/// <summary>
	/// These presets are static fields rather than properties, so they are not part of the per-user
	/// settings. For example, 960 by 540 is 16:9 and 720 by 540 is 4:3.
	/// </summary>
	public static readonly Size Default16By9ProjectSize = new(960, 540);

	public static readonly Size Default4By3ProjectSize = new(720, 540);

	public static readonly Size DefaultHighDefinitionProjectSize = new(1920, 1080);

	public static readonly Size DefaultPortraitProjectSize = new(1080, 1920);
	/// <summary>
	/// Seeded from the high-definition preset, so a record with nothing configured reports 1920 by
	/// 1080.
	/// </summary>
	public int DefaultProjectWidth { get; init; } = DefaultHighDefinitionProjectSize.Width;
	public int DefaultProjectHeight { get; init; } = DefaultHighDefinitionProjectSize.Height;

	public string DefaultTemplateName { get; init; } = "Velocity";

	public string InsertSlideDefaultTab { get; init; } = "Basic Layouts";

	public string InsertSlideQuizzingDefaultTab { get; init; } = "Graded";

	/// <summary>
	/// These four integers default to zero when not configured.
	/// </summary>
	public int DefaultNewGradedIndex { get; init; }
	public int DefaultNewFreeformIndex { get; init; }
	public int ScreenRecordingInsertMode { get; init; }
	public int ScreenRecordingSelectedStepByStepMode { get; init; }
}
