/*
 * Reads and writes typed settings by string key, with a default value supplied on each read.
 */
namespace Zaldaren.IO
{
    public interface ISettingPersistence
    {
        T GetSetting<T>(string key, T defaultValue);
        void SetSetting<T>(string key, T value);
    }
}
