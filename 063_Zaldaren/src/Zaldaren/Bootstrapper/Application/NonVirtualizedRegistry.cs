/*
 * Reads and writes registry values by full key path. The hive is opened in the OS-native view
 * (64-bit on a 64-bit OS), so a 32-bit process is not redirected to the 32-bit view. A path is
 * split into hive name and subkey, the base key is opened through IRegistryBase, and the subkey is
 * opened or, for writes, created. Current-user paths are refused, and any hive name other than the
 * two mapped ones fails the lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Zaldaren.Bootstrapper.Application
{
    internal interface INonVirtualizedRegistry
    {
        object GetValue(string keyName, string valueName, object defaultValue);

        void SetValue(string keyName, string valueName, object value);
    }

    internal sealed class NonVirtualizedRegistry : INonVirtualizedRegistry
    {
        private readonly IEnvironment environment;
        private readonly IRegistryBase registryBase;

        /// <summary>
        /// Keys are the names Registry reports, such as "HKEY_LOCAL_MACHINE", matched
        /// case-insensitively. An abbreviation such as "HKLM" is not present, so the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, RegistryHive> RegistryHiveMap = 
            new Dictionary<string, RegistryHive>(StringComparer.InvariantCultureIgnoreCase)
            {
                {Registry.CurrentUser.Name, RegistryHive.CurrentUser},
                {Registry.LocalMachine.Name, RegistryHive.LocalMachine}
            };

        public NonVirtualizedRegistry(IEnvironment environment, IRegistryBase registryBase)
        {
            this.environment = environment;
            this.registryBase = registryBase;
        }

        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            // The key is null when the subkey does not exist; the default is then returned without
            // creating anything, and using tolerates the null.
            using (var registryKey = this.GetNonVirtualizedKey(keyName))
            {
                return registryKey == null ? defaultValue : registryKey.GetValue(valueName, defaultValue);
            }
        }

        public void SetValue(string keyName, string valueName, object value)
        {
            // Opens the key writable and creates it when missing, including any missing
            // intermediate keys, so a write needs no prior setup.
            using (var registryKey = this.GetNonVirtualizedKey(keyName, writeable: true, createIfMissing: true))
            {
                registryKey.SetValue(valueName, value);
            }
        }

        private IRegistryKey GetNonVirtualizedKey(string keyName, bool writeable = false, bool createIfMissing = false)
        {
            var registryHiveAndKey = ParseFullyQualifiedKey(keyName);

            // The view follows the OS bitness, not the process bitness, so a 32-bit process on
            // 64-bit Windows still reaches the 64-bit keys.
            var registryView = this.environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            if (registryHiveAndKey.Item1 == RegistryHive.CurrentUser)
            {
                throw new System.ArgumentException(
                    $"Installer should not access registry values stored in HKCU: {keyName}");
            }

            // Only the hive wrapper is disposed here; the returned subkey is a separate handle
            // that the caller must dispose.
            using (var hive = this.registryBase.OpenBaseKey(registryHiveAndKey.Item1, registryView))
            {
                var registrySubKey = hive.OpenSubKey(registryHiveAndKey.Item2, writeable);

                // Both operands are bool, so & gives the same result as &&. A key is created only
                // when opening failed and creation was requested.
                if ((registrySubKey == null) & createIfMissing)
                {
                    registrySubKey = hive.CreateSubKey(registryHiveAndKey.Item2);
                }

                return registrySubKey;
            }
        }

        private static Tuple<RegistryHive, string> ParseFullyQualifiedKey(string keyName)
        {
            // Splits only at the first backslash. For example, "HKEY_LOCAL_MACHINE\Software\A\B"
            // gives hive "HKEY_LOCAL_MACHINE" and subkey "Software\A\B"; a path with no backslash
            // throws below.
            var parts = keyName.Split(new[] { '\\' }, 2);

            if (parts.Length != 2)
            {
                throw new ArgumentException($"Could not parse key: {keyName}");
            }

            return Tuple.Create(RegistryHiveMap[parts.First()], parts.Last());
        }
    }
}
