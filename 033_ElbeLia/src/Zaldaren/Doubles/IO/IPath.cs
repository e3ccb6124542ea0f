namespace Zaldaren.Doubles.IO;

/// <summary>
/// Path operations, replaceable in tests.
/// </summary>
public interface IPath
{
    string Combine(params string[] paths);

    string GetDirectoryName(string path);

    string GetExtension(string path);

    string GetFileNameWithoutExtension(string path);
}
