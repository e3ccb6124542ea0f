/*
 * Exposes OS bitness and current directory as an interface NonVirtualizedRegistry takes.
 */
namespace Zaldaren.CustomActions
{
    public interface IEnvironment
    {
        bool Is64BitOperatingSystem { get; }

        string CurrentDirectory { get; }
    }
}
