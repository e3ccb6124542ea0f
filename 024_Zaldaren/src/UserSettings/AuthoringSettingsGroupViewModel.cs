/*
 * Builds the Authoring settings page by handing the generic base the options monitor,
 * configuration root, group, section path, localized title and a list of setting definitions. Each
 * definition pairs a name with a getter and a setter, and the setter returns a changed copy of the
 * record.
 */
using System.Collections.Generic;
using Zaldaren.Resources.Properties;
using Zaldaren.UserSettings.Attributes;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings;

using Resources = Zaldaren.Resources.Properties.Resources;

internal sealed class AuthoringSettingsGroupViewModel : SettingsGroupViewModel<AuthoringSettings>
{
	/// <summary>
	/// Lets callers that have only an options monitor use an empty configuration root.
	/// </summary>
	public AuthoringSettingsGroupViewModel(IOptionsMonitor<AuthoringSettings> optionsMonitor) : this(optionsMonitor, new ConfigurationBuilder().Build())
	{
	}

	public AuthoringSettingsGroupViewModel(IOptionsMonitor<AuthoringSettings> optionsMonitor, IConfigurationRoot configRoot) : base(optionsMonitor, configRoot, SettingsGroup.Authoring, AuthoringSettings.SectionPath, Resources.SettingsGroupAuthoring, CreateDefinitions())
	{
	}

	/// <summary>
	/// Only NewProjectsUseUpgradedText and EnhancedTranslation get definitions, so the grid, guide,
	/// template and project-size properties are not edited through this list.
	/// </summary>
	private static IReadOnlyList<ISettingDefinition<AuthoringSettings>> CreateDefinitions()
	{
		// Each setter uses `with`, leaving the record passed in unchanged and returning a new one.
		ISettingDefinition<AuthoringSettings>[] definitions =
		[
			new SettingDefinition<AuthoringSettings, bool>(nameof(AuthoringSettings.NewProjectsUseUpgradedText), settings => settings.NewProjectsUseUpgradedText, (settings, value) => settings with { NewProjectsUseUpgradedText = value }, Resources.SettingModernTextName, Resources.SettingModernTextDescription),
			new SettingDefinition<AuthoringSettings, bool>(nameof(AuthoringSettings.EnhancedTranslation), settings => settings.EnhancedTranslation, (settings, value) => settings with { EnhancedTranslation = value }, Resources.SettingEnhancedTranslationName, Resources.SettingEnhancedTranslationDescription)
		];

		// The array is returned directly, because arrays implement IReadOnlyList.
		return definitions;
	}
}
