/*
 * Reports whether the OS is 64-bit and the current working directory.
 */
namespace Zaldaren.CustomActions;

public interface IEnvironment
{
    bool Is64BitOperatingSystem { get; }

    string CurrentDirectory { get; }
}
