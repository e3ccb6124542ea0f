namespace Zaldaren.Doubles.Diagnostics;

public interface IFileVersionInfoFactory
{
    IFileVersionInfo Create(string fileName);
}
