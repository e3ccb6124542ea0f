namespace Zaldaren.Doubles.Diagnostics;

public interface IFileVersionInfo
{
    string FileVersion { get; }
}
