using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.UserSettings.Persistence;
using Microsoft.Extensions.Configuration;

namespace Zaldaren.UserSettings.Internal;

/// <summary>
/// Saves settings changes: they become pending changes (seen by the configuration at once), are
/// written to the settings file, and leave the pending list once written. A failed write keeps
/// them pending for the next save.
/// </summary>
internal sealed class SettingsPersistence : ISettingsPersistence
{
    private readonly IPendingUserChanges<string, string> pendingUserChanges;
    private readonly ISettingsPersister persister;
    private readonly IConfigurationRoot configuration;
    private readonly SettingsTypeRegistry typeRegistry;

    public SettingsPersistence(IPendingUserChanges<string, string> pendingUserChanges, ISettingsPersister persister, IConfigurationRoot configuration, SettingsTypeRegistry typeRegistry)
    {
        this.pendingUserChanges = pendingUserChanges;
        this.persister = persister;
        this.configuration = configuration;
        this.typeRegistry = typeRegistry;
    }

    public Task SaveAsync(IReadOnlyDictionary<string, string> values)
    {
        pendingUserChanges.Update(values);
        configuration.Reload();
        return PersistPendingChangesAsync();
    }

    public Task SaveAsync<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new()
    {
        return SaveAsync(GetChangedValues(update));
    }

    public void SaveImmediate<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new()
    {
        var values = GetChangedValues(update);
        Task.Run(() => SaveAsync(values)).GetAwaiter().GetResult();
    }

    public void TrySaveImmediate<TSettings>(Func<TSettings, TSettings> update, Action legacyWrite)
        where TSettings : class, new()
    {
        try
        {
            SaveImmediate(update);
        }
        catch (Exception)
        {
            legacyWrite();
        }
    }

    public async Task PersistAsync(IReadOnlyDictionary<string, string> values)
    {
        await persister.WriteChangedValuesAsync(values).ConfigureAwait(false);
        configuration.Reload();
    }

    private async Task PersistPendingChangesAsync()
    {
        var values = pendingUserChanges.StartPersistence();
        try
        {
            await persister.WriteChangedValuesAsync(values).ConfigureAwait(false);
        }
        catch
        {
            pendingUserChanges.FailPersistence();
            throw;
        }

        pendingUserChanges.SucceedPersistence();
        configuration.Reload();
    }

    /// <summary>
    /// The "Section:Property" values that the update changes, as the text the configuration reads.
    /// </summary>
    private IReadOnlyDictionary<string, string> GetChangedValues<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new()
    {
        var sectionPath = typeRegistry.GetSectionPath(typeof(TSettings));
        var current = configuration.GetSection(sectionPath).Get<TSettings>() ?? new TSettings();
        var updated = update(current);
        var changes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var property in typeof(TSettings).GetProperties().Where(property => property.CanRead && property.GetIndexParameters().Length == 0))
        {
            var before = ToText(property.GetValue(current));
            var after = ToText(property.GetValue(updated));
            if (before != after)
            {
                changes[$"{sectionPath}:{property.Name}"] = after;
            }
        }

        return changes;
    }

    private static string ToText(object value) => value switch
    {
        null => null,
        CultureInfo culture => culture.Name,
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
