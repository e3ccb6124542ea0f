/*
 * Disposable registry key operations; callers own and must dispose every key returned, including
 * those from OpenSubKey and CreateSubKey.
 */
using System;

namespace Zaldaren.CustomActions
{
    public interface IRegistryKey : IDisposable
    {
        IRegistryKey CreateSubKey(string keyName);

        IRegistryKey OpenSubKey(string keyName, bool writeable);

        void DeleteValue(string valueName, bool throwOnMissingValue);

        object GetValue(string valueName, object defaultValue);

        void SetValue(string valueName, object value);
    }
}
