/*
 * Reads, writes and lists registry values by full key name, and deletes whole key trees.
 */
namespace Zaldaren.CustomActions;

public interface INonVirtualizedRegistry
{
    object GetValue(string keyName, string valueName, object defaultValue);

    void SetValue(string keyName, string valueName, object value);

    string[] GetValueNames(string keyName);

    void DeleteKeyTree(string keyName);
}
