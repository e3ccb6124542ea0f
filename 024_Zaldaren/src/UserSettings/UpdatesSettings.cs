using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

[SettingGroup(Group = SettingsGroup.Updates)]
public record UpdatesSettings
{
	public const string SectionPath = "Updates";
	public bool AutomaticUpdates { get; init; } = true;
	public bool Disabled { get; init; }
	public bool DisableAutomaticUpdates { get; init; }
	public bool StorylineAutomaticUpdates { get; init; } = true;
	public bool StorylineAutomaticUpdateOnClose { get; init; }
}
