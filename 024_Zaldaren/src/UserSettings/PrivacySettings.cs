using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

[SettingGroup(Group = SettingsGroup.Privacy)]
public record PrivacySettings
{
	public const string SectionPath = "Privacy";
}
