using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

[SettingGroup(Group = SettingsGroup.Advanced)]
public record AdvancedSettings
{
	public const string SectionPath = "Advanced";
	public bool DisableGpuAcceleration { get; init; }
}
