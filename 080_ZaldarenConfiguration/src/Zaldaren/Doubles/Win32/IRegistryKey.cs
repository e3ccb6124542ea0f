using System;

namespace Zaldaren.Doubles.Win32;

public interface IRegistryKey : IDisposable
{
    IRegistryKey OpenSubKey(string name);

    IRegistryKey OpenSubKey(string name, bool writable);

    IRegistryKey CreateSubKey(string subkey);

    string[] GetSubKeyNames();

    string[] GetValueNames();

    object GetValue(string name, object defaultValue = null);

    void SetValue(string name, object value);

    void DeleteValue(string name, bool throwOnMissingValue);
}
