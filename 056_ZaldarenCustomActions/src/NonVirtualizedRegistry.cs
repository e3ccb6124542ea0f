/*
 * Reads and writes registry values named by full paths, opening the hive in the 64-bit view on a
 * 64-bit OS and the 32-bit view otherwise, so a 32-bit installer process reaches the same keys a
 * 64-bit program does instead of the WOW6432Node copies. Each call parses the path into hive and
 * subkey, rejects HKEY_CURRENT_USER, opens the hive root and works on the subkey.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.CustomActions
{
    public sealed class NonVirtualizedRegistry : INonVirtualizedRegistry
    {
        private readonly IEnvironment environment;
        private readonly IRegistryBase registryBase;

        public NonVirtualizedRegistry(IEnvironment environment, IRegistryBase registryBase)
        {
            this.environment = environment;
            this.registryBase = registryBase;
        }

        /// <summary>
        /// A missing key yields defaultValue, and so does a missing value through the key's own
        /// GetValue.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            using (var key = GetNonVirtualizedKey(keyName))
            {
                return key == null ? defaultValue : key.GetValue(valueName, defaultValue);
            }
        }

        /// <summary>
        /// The key is opened writable, or created when absent, so the write also works for a new
        /// path.
        /// </summary>
        public void SetValue(string keyName, string valueName, object value)
        {
            using (var key = GetNonVirtualizedKey(keyName, true, true))
            {
                key.SetValue(valueName, value);
            }
        }

        public string[] GetValueNames(string keyName)
        {
            using (var key = GetNonVirtualizedKey(keyName))
            {
                // A missing key has no values.
                return key?.GetValueNames() ?? new string[0];
            }
        }

        public void DeleteKeyTree(string keyName)
        {
            var parsedKeyName = ParseFullyQualifiedKey(keyName);

            if (parsedKeyName.Item1 == RegistryHive.CurrentUser)
            {
                throw new ArgumentException($"Installer should not access registry values stored in HKCU: {keyName}");
            }

            // A missing key is no error.
            using (var baseKey = registryBase.OpenBaseKey(parsedKeyName.Item1, environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32))
            {
                baseKey.DeleteSubKeyTree(parsedKeyName.Item2, false);
            }
        }

        /// <summary>
        /// Returns null when the subkey is missing and createIfMissing is false. The hive root is
        /// disposed here, but the returned subkey is a separate handle the caller must dispose.
        /// </summary>
        private IRegistryKey GetNonVirtualizedKey(string keyName, bool writeable = false, bool createIfMissing = false)
        {
            var parsedKeyName = ParseFullyQualifiedKey(keyName);
            var registryView = environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            if (parsedKeyName.Item1 == RegistryHive.CurrentUser)
            {
                throw new ArgumentException($"Installer should not access registry values stored in HKCU: {keyName}");
            }

            using (var baseKey = registryBase.OpenBaseKey(parsedKeyName.Item1, registryView))
            {
                var subKey = baseKey.OpenSubKey(parsedKeyName.Item2, writeable);

                if (subKey == null && createIfMissing)
                {
                    subKey = baseKey.CreateSubKey(parsedKeyName.Item2);
                }

                return subKey;
            }
        }

        /// <summary>
        /// Splits at the first backslash only: "HKEY_LOCAL_MACHINE\SOFTWARE\A\B" gives LocalMachine
        /// and "SOFTWARE\A\B". A name with no backslash throws ArgumentException; an unknown prefix
        /// such as "HKLM" throws from the dictionary lookup.
        /// </summary>
        private static Tuple<RegistryHive, string> ParseFullyQualifiedKey(string keyName)
        {
            var parts = keyName.Split(new[] { '\\' }, 2);

            if (parts.Length != 2)
            {
                throw new ArgumentException($"Could not parse key: {keyName}");
            }

            return Tuple.Create(RegistryHiveMap[parts.First()], parts.Last());
        }

        /// <summary>
        /// Hive names match case-insensitively; HKEY_CURRENT_USER is mapped so the checks above can
        /// recognise and reject it.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, RegistryHive> RegistryHiveMap = new Dictionary<string, RegistryHive>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"HKEY_CURRENT_USER", RegistryHive.CurrentUser},
            {"HKEY_LOCAL_MACHINE", RegistryHive.LocalMachine}
        };
    }
}
