using System.IO;

namespace Zaldaren.Doubles.IO;

/// <summary>
/// IPath over System.IO.Path.
/// </summary>
public sealed class PathWrapper : IPath
{
    public string Combine(params string[] paths) => Path.Combine(paths);

    public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

    public string GetExtension(string path) => Path.GetExtension(path);

    public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);
}
