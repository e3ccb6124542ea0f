/*
 * Declares settings persistence either as string key/value dictionaries or as a TSettings
 * transformed by an update function. Typed updates are asynchronous, immediate, or immediate with
 * a legacy write callback; TSettings needs a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.UserSettings;

public interface ISettingsPersistence
{
    Task SaveAsync(IReadOnlyDictionary<string, string> values);

    Task SaveAsync<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new();

    void SaveImmediate<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new();

    void TrySaveImmediate<TSettings>(Func<TSettings, TSettings> update, Action legacyWrite)
        where TSettings : class, new();

    Task PersistAsync(IReadOnlyDictionary<string, string> values);
}
