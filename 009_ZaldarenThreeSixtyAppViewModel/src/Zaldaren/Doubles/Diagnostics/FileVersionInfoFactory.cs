using System.Diagnostics;

namespace Zaldaren.Doubles.Diagnostics;

/// <summary>
/// Reads a file's version resource through FileVersionInfo.
/// </summary>
public sealed class FileVersionInfoFactory : IFileVersionInfoFactory
{
    public IFileVersionInfo Create(string fileName) => new FileVersionInfoWrapper(FileVersionInfo.GetVersionInfo(fileName));
}
