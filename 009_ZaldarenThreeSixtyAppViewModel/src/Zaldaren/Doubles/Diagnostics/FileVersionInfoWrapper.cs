using System.Diagnostics;

namespace Zaldaren.Doubles.Diagnostics;

public sealed class FileVersionInfoWrapper : IFileVersionInfo
{
    private readonly FileVersionInfo fileVersionInfo;

    public FileVersionInfoWrapper(FileVersionInfo fileVersionInfo)
    {
        this.fileVersionInfo = fileVersionInfo;
    }

    public string FileVersion => fileVersionInfo.FileVersion;
}
