/*
 * Adds a one-argument constructor that supplies an empty configuration root from a builder with no
 * sources.
 */
using Zaldaren.Resources.Properties;
using Zaldaren.UserSettings.Attributes;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings;

internal sealed partial class AuthoringSettingsDeveloperGroupViewModel : SettingsGroupViewModel<AuthoringSettings>
{
	public AuthoringSettingsDeveloperGroupViewModel(IOptionsMonitor<AuthoringSettings> optionsMonitor) : this(optionsMonitor, new ConfigurationBuilder().Build())
	{
	}
}
