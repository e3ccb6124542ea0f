namespace Zaldaren.Doubles.IO;

/// <summary>
/// What the code reads of a file's information.
/// </summary>
public interface IFileInfo
{
    long Length { get; }
}
