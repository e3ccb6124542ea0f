using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Zaldaren.UserSettings.Internal;

namespace Zaldaren.UserSettings;

/// <summary>
/// A group of the settings dialog over one settings record: one setting view model per
/// definition, filled from the record's current value and its defaults. A setting that machine
/// policy sets is managed. Saving writes the changed settings through the settings persistence.
/// </summary>
internal abstract class SettingsGroupViewModel<TSettings> : ISettingsGroupViewModel
    where TSettings : class, new()
{
    private static readonly TSettings defaults = new();

    private readonly IOptionsMonitor<TSettings> optionsMonitor;
    private readonly IConfigurationRoot configRoot;
    private readonly IReadOnlyList<ISettingDefinition<TSettings>> definitions;

    protected SettingsGroupViewModel(IOptionsMonitor<TSettings> optionsMonitor, IConfigurationRoot configRoot, SettingsGroup group, string sectionPath, string displayName, IReadOnlyList<ISettingDefinition<TSettings>> definitions)
    {
        this.optionsMonitor = optionsMonitor;
        this.configRoot = configRoot;
        this.definitions = definitions;
        Group = group;
        SectionPath = sectionPath;
        DisplayName = displayName;

        var current = optionsMonitor.CurrentValue;
        Settings = definitions.Select(definition => definition.Create(current, defaults, IsManaged(definition))).ToList();
    }

    public SettingsGroup Group { get; }

    public string SectionPath { get; }

    public string DisplayName { get; }

    public string Tooltip => DisplayName;

    public IReadOnlyList<ISettingViewModel> Settings { get; }

    public void Reload()
    {
        var current = optionsMonitor.CurrentValue;
        for (var i = 0; i < definitions.Count; i++)
        {
            Settings[i].Reset(definitions[i].GetValue(current), definitions[i].GetValue(defaults), IsManaged(definitions[i]));
        }
    }

    public async Task SaveAsync(ISettingsPersistence? settingsPersistence)
    {
        var changed = Enumerable.Range(0, definitions.Count).Where(i => Settings[i].IsDirty && !Settings[i].HasErrors).ToList();
        if (settingsPersistence is null || changed.Count == 0)
        {
            return;
        }

        await settingsPersistence.SaveAsync<TSettings>(settings => changed.Aggregate(settings, (updated, i) => definitions[i].Update(updated, Settings[i].Value))).ConfigureAwait(false);

        foreach (var i in changed)
        {
            Settings[i].AcceptChanges();
        }
    }

    private bool IsManaged(ISettingDefinition<TSettings> definition) =>
        configRoot.Providers.OfType<HklmRegistryConfigurationProvider>().Any(provider => provider.TryGet($"{SectionPath}:{definition.PropertyName}", out _));
}
