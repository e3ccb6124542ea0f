using System;
using System.Collections.Generic;
using Zaldaren.Resources.Properties;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings;

using Resources = Zaldaren.Resources.Properties.Resources;

/// <summary>
/// The generated half of the developer group: the Authoring section's settings that the Authoring
/// group does not show, each under its property name.
/// </summary>
internal sealed partial class AuthoringSettingsDeveloperGroupViewModel
{
	public AuthoringSettingsDeveloperGroupViewModel(IOptionsMonitor<AuthoringSettings> optionsMonitor, IConfigurationRoot configRoot) : base(optionsMonitor, configRoot, SettingsGroup.Developer, AuthoringSettings.SectionPath, Resources.SettingsGroupDeveloper, CreateDefinitions())
	{
	}

	private static IReadOnlyList<ISettingDefinition<AuthoringSettings>> CreateDefinitions()
	{
		ISettingDefinition<AuthoringSettings>[] definitions =
		[
			Define(nameof(AuthoringSettings.ShowGrid), settings => settings.ShowGrid, (settings, value) => settings with { ShowGrid = value }),
			Define(nameof(AuthoringSettings.ShowGuides), settings => settings.ShowGuides, (settings, value) => settings with { ShowGuides = value }),
			Define(nameof(AuthoringSettings.ShowSmartGuides), settings => settings.ShowSmartGuides, (settings, value) => settings with { ShowSmartGuides = value }),
			Define(nameof(AuthoringSettings.LockGuides), settings => settings.LockGuides, (settings, value) => settings with { LockGuides = value }),
			Define(nameof(AuthoringSettings.SnapObjectsToGrid), settings => settings.SnapObjectsToGrid, (settings, value) => settings with { SnapObjectsToGrid = value }),
			Define(nameof(AuthoringSettings.SnapObjectsToObjects), settings => settings.SnapObjectsToObjects, (settings, value) => settings with { SnapObjectsToObjects = value }),
			Define(nameof(AuthoringSettings.GridSpacing), settings => settings.GridSpacing, (settings, value) => settings with { GridSpacing = value }),
			Define(nameof(AuthoringSettings.ShowNotes), settings => settings.ShowNotes, (settings, value) => settings with { ShowNotes = value }),
			Define(nameof(AuthoringSettings.DefaultThemeGuid), settings => settings.DefaultThemeGuid, (settings, value) => settings with { DefaultThemeGuid = value }),
			Define(nameof(AuthoringSettings.DefaultProjectWidth), settings => settings.DefaultProjectWidth, (settings, value) => settings with { DefaultProjectWidth = value }),
			Define(nameof(AuthoringSettings.DefaultProjectHeight), settings => settings.DefaultProjectHeight, (settings, value) => settings with { DefaultProjectHeight = value }),
			Define(nameof(AuthoringSettings.DefaultTemplateName), settings => settings.DefaultTemplateName, (settings, value) => settings with { DefaultTemplateName = value }),
			Define(nameof(AuthoringSettings.InsertSlideDefaultTab), settings => settings.InsertSlideDefaultTab, (settings, value) => settings with { InsertSlideDefaultTab = value }),
			Define(nameof(AuthoringSettings.InsertSlideQuizzingDefaultTab), settings => settings.InsertSlideQuizzingDefaultTab, (settings, value) => settings with { InsertSlideQuizzingDefaultTab = value }),
			Define(nameof(AuthoringSettings.DefaultNewGradedIndex), settings => settings.DefaultNewGradedIndex, (settings, value) => settings with { DefaultNewGradedIndex = value }),
			Define(nameof(AuthoringSettings.DefaultNewFreeformIndex), settings => settings.DefaultNewFreeformIndex, (settings, value) => settings with { DefaultNewFreeformIndex = value }),
			Define(nameof(AuthoringSettings.ScreenRecordingInsertMode), settings => settings.ScreenRecordingInsertMode, (settings, value) => settings with { ScreenRecordingInsertMode = value }),
			Define(nameof(AuthoringSettings.ScreenRecordingSelectedStepByStepMode), settings => settings.ScreenRecordingSelectedStepByStepMode, (settings, value) => settings with { ScreenRecordingSelectedStepByStepMode = value })
		];

		return definitions;
	}

	private static SettingDefinition<AuthoringSettings, TValue> Define<TValue>(string propertyName, Func<AuthoringSettings, TValue> getter, Func<AuthoringSettings, TValue, AuthoringSettings> setter) =>
		new(propertyName, getter, setter, propertyName, string.Empty);
}
