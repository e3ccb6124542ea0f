namespace Zaldaren.Doubles.IO;

/// <summary>
/// A directory, replaceable in tests.
/// </summary>
public interface IDirectoryInfo
{
    string FullName { get; }
}
