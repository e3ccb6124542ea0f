using System.Globalization;
using Zaldaren.UserSettings.Attributes;

namespace Zaldaren.UserSettings;

[SettingGroup(Group = SettingsGroup.General)]
public record GeneralSettings
{
	public const string SectionPath = "General";
	public CultureInfo? Culture { get; init; }
	public bool AutoRecover { get; init; } = true;
	public int AutoRecoverMinutes { get; init; } = 10;
	public bool InAppNotificationsEnabled { get; init; } = true;
	/// <summary>Whether the browser previews expose their content to screen readers.</summary>
	public bool EnableCefAccessibility { get; init; }
}
