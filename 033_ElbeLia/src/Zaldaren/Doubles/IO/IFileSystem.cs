using System.IO;

namespace Zaldaren.Doubles.IO;

/// <summary>
/// The file and directory operations the code goes through, so tests can replace the disk.
/// </summary>
public interface IFileSystem
{
    bool FileExists(string path);

    Stream FileOpen(string path, FileMode mode, FileAccess access, FileShare share);

    Stream FileCreate(string path);

    StreamWriter FileCreateText(string path);

    void FileCopy(string sourceFileName, string destFileName, bool overwrite);

    void FileMove(string sourceFileName, string destFileName);

    void FileDelete(string path);

    string FileReadAllText(string path);

    void FileWriteAllText(string path, string contents);

    bool DirectoryExists(string path);

    string[] DirectoryGetFiles(string path, string searchPattern, SearchOption searchOption);

    string[] DirectoryGetDirectories(string path, string searchPattern, SearchOption searchOption);

    DirectoryInfo CreateDirectory(string path);

    /// <summary>
    /// Deletes the files in the directory that match the pattern; false if any could not be deleted.
    /// </summary>
    bool DeleteFiles(string path, string searchPattern);
}
