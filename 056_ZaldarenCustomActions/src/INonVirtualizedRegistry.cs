/*
 * Reads and writes registry values by fully qualified key name, such as
 * "HKEY_LOCAL_MACHINE\SOFTWARE\X".
 */
namespace Zaldaren.CustomActions
{
    public interface INonVirtualizedRegistry
    {
        object GetValue(string keyName, string valueName, object defaultValue);

        void SetValue(string keyName, string valueName, object value);
    }
}
