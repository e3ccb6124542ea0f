using System.IO;

namespace Zaldaren.Doubles.IO;

public sealed class FileInfoWrapper : IFileInfo
{
    private readonly FileInfo fileInfo;

    public FileInfoWrapper(FileInfo fileInfo)
    {
        this.fileInfo = fileInfo;
    }

    public long Length => fileInfo.Length;
}
