using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

/// <summary>
/// The AI features' settings. A value that was never set is null, and the program then reads its
/// older stored setting (with its default) instead.
/// </summary>
[SettingGroup(Group = SettingsGroup.AI)]
public record AiSettings
{
	public const string SectionPath = "Ai";
	public bool? ShowAiAltTextUploadImageInBulkOnLaunchPrompt { get; init; }
	public bool? KickoffBulkAiAltTextFlowOnLaunch { get; init; }
	public bool? IsAiChatExperimentalFeaturesEnabled { get; init; }
	public bool? GenerateAiCaptionsOnImport { get; init; }
	public bool? GenerateAiCaptionsOnProjectOpen { get; init; }
	public bool? GenerateAiAltTextWhenMissing { get; init; }
	public bool? ShowAiAutoGenSettingsDialog { get; init; }
	public bool? ShowNewAiAutoGenSettingsDialog { get; init; }
}
