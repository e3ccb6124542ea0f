/*
 * Adapts Microsoft.Win32.RegistryKey to IRegistryBase and IRegistryKey: RegistryBase opens a hive
 * root and wraps it, and RegistryKeyWrapper forwards each call to the wrapped key unchanged, so
 * disposing a wrapper disposes the underlying key.
 */
using Microsoft.Win32;

namespace Zaldaren.CustomActions
{
    public sealed class RegistryBase : IRegistryBase
    {
        public IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView)
        {
            return new RegistryKeyWrapper(Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, registryView));
        }
    }

    internal sealed class RegistryKeyWrapper : IRegistryKey
    {
        private readonly RegistryKey registryKey;

        public RegistryKeyWrapper(RegistryKey registryKey)
        {
            this.registryKey = registryKey;
        }

        public void Dispose()
        {
            registryKey.Dispose();
        }

        public IRegistryKey CreateSubKey(string keyName)
        {
            // RegistryKey.CreateSubKey opens the subkey for writing if it already exists, so this
            // also returns a writable handle to an existing key.
            return new RegistryKeyWrapper(registryKey.CreateSubKey(keyName));
        }

        public IRegistryKey OpenSubKey(string keyName, bool writeable)
        {
            // A null result stays null rather than becoming a wrapper around null, so callers can
            // test for a missing subkey.
            var subKey = registryKey.OpenSubKey(keyName, writeable);
            return subKey == null ? null : new RegistryKeyWrapper(subKey);
        }

        public void DeleteSubKeyTree(string keyName, bool throwOnMissingSubKey)
        {
            registryKey.DeleteSubKeyTree(keyName, throwOnMissingSubKey);
        }

        public string[] GetValueNames()
        {
            return registryKey.GetValueNames();
        }

        public void DeleteValue(string valueName, bool throwOnMissingValue)
        {
            registryKey.DeleteValue(valueName, throwOnMissingValue);
        }

        public object GetValue(string valueName, object defaultValue)
        {
            return registryKey.GetValue(valueName, defaultValue);
        }

        public void SetValue(string valueName, object value)
        {
            registryKey.SetValue(valueName, value);
        }
    }
}
