using System.IO;

namespace Zaldaren.Doubles.IO;

/// <summary>
/// Creates IFileInfo over System.IO.FileInfo.
/// </summary>
public sealed class FileInfoFactory : IFileInfoFactory
{
    public IFileInfo Create(string fileName) => new FileInfoWrapper(new FileInfo(fileName));
}
