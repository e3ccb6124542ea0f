/*
 * Declares an asynchronous write of string key/value pairs for settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.UserSettings.Persistence;

internal interface ISettingsPersister
{
    Task WriteChangedValuesAsync(IReadOnlyDictionary<string, string> values);
}
