namespace Zaldaren.Doubles.IO;

public interface IFileInfoFactory
{
    IFileInfo Create(string fileName);
}
