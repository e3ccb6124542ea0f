using System;

namespace Zaldaren.Doubles.Win32;

public interface IRegistryKey : IDisposable
{
    IRegistryKey OpenSubKey(string name);

    string[] GetSubKeyNames();

    object GetValue(string name, object defaultValue);
}
