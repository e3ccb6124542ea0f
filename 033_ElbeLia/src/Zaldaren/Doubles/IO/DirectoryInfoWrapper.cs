using System.IO;

namespace Zaldaren.Doubles.IO;

public sealed class DirectoryInfoWrapper : IDirectoryInfo
{
    private readonly DirectoryInfo directoryInfo;

    public DirectoryInfoWrapper(DirectoryInfo directoryInfo)
    {
        this.directoryInfo = directoryInfo;
    }

    public string FullName => directoryInfo.FullName;
}
