using System;
using System.IO;

namespace Zaldaren.Doubles.IO;

/// <summary>
/// IFileSystem over System.IO.
/// </summary>
public sealed class FileSystemWrapper : IFileSystem
{
    public bool FileExists(string path) => File.Exists(path);

    public Stream FileOpen(string path, FileMode mode, FileAccess access, FileShare share) => File.Open(path, mode, access, share);

    public Stream FileCreate(string path) => File.Create(path);

    public StreamWriter FileCreateText(string path) => File.CreateText(path);

    public void FileCopy(string sourceFileName, string destFileName, bool overwrite) => File.Copy(sourceFileName, destFileName, overwrite);

    public void FileMove(string sourceFileName, string destFileName) => File.Move(sourceFileName, destFileName);

    public void FileDelete(string path) => File.Delete(path);

    public string FileReadAllText(string path) => File.ReadAllText(path);

    public void FileWriteAllText(string path, string contents) => File.WriteAllText(path, contents);

    public bool DirectoryExists(string path) => Directory.Exists(path);

    public string[] DirectoryGetFiles(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);

    public string[] DirectoryGetDirectories(string path, string searchPattern, SearchOption searchOption) => Directory.GetDirectories(path, searchPattern, searchOption);

    public DirectoryInfo CreateDirectory(string path) => Directory.CreateDirectory(path);

    public bool DeleteFiles(string path, string searchPattern)
    {
        if (!Directory.Exists(path))
        {
            return true;
        }

        var allDeleted = true;
        foreach (var file in Directory.GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly))
        {
            try
            {
                File.Delete(file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // A file in use (such as the open log of this process) stays.
                allDeleted = false;
            }
        }

        return allDeleted;
    }
}
