/*
 * Thin interfaces over Microsoft.Win32 registry keys, so NonVirtualizedRegistry works against
 * IRegistryBase and IRegistryKey instead of the static RegistryKey API. RegistryBase opens a hive
 * in a chosen view. Each key or subkey it yields is wrapped in RegistryKeyWrapper, which forwards
 * every call to the real key and closes its handle on Dispose.
 */
using Microsoft.Win32;

namespace Zaldaren.Bootstrapper.Application
{
    internal interface IRegistryBase
    {
        IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView);
    }

    internal interface IRegistryKey : System.IDisposable
    {
        IRegistryKey CreateSubKey(string keyName);

        IRegistryKey OpenSubKey(string keyName, bool writeable);

        void DeleteValue(string valueName, bool throwOnMissingValue);
        
        object GetValue(string valueName, object defaultValue);
        
        void SetValue(string valueName, object value);
    }

    internal sealed class RegistryBase : IRegistryBase
    {
        public IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView)
        {
            // Each call opens a fresh base-key handle, and the caller owns the returned wrapper.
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
            this.registryKey.Dispose();
        }

        public IRegistryKey CreateSubKey(string keyName)
        {
            // CreateSubKey creates any missing intermediate keys and returns the key opened for
            // writing.
            return new RegistryKeyWrapper(this.registryKey.CreateSubKey(keyName));
        }

        public IRegistryKey OpenSubKey(string keyName, bool writeable)
        {
            var key = this.registryKey.OpenSubKey(keyName, writeable);
            // A missing subkey comes back as null rather than as a wrapper. NonVirtualizedRegistry
            // relies on that null to return the default or create the key.
            return key == null ? null : new RegistryKeyWrapper(key);
        }

        public void DeleteValue(string valueName, bool throwOnMissingValue)
        {
            this.registryKey.DeleteValue(valueName, throwOnMissingValue);
        }

        public object GetValue(string valueName, object defaultValue)
        {
            return this.registryKey.GetValue(valueName, defaultValue);
        }

        public void SetValue(string valueName, object value)
        {
            this.registryKey.SetValue(valueName, value);
        }
    }
}
