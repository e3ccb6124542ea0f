using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

[SettingGroup(Group = SettingsGroup.AI)]
public record AiSettings
{
	public const string SectionPath = "Ai";
}
