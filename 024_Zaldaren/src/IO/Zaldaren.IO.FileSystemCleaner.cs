namespace Zaldaren.IO
{
    using System;
    using System.IO;
    using Serilog;

    /// <summary>
    /// Deletes temp files and folders; a file or folder that cannot be deleted is logged and left.
    /// </summary>
    public sealed class FileSystemCleaner : IFileSystemCleaner
    {
        private static ILogger Logger => Log.ForContext<FileSystemCleaner>();

        public bool TryDeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
                return true;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                Logger.Warning(ex, "Could not delete file {FilePath}", filePath);
                return false;
            }
        }

        public bool TryDeleteDirectory(string directoryPath)
        {
            try
            {
                if (Directory.Exists(directoryPath))
                {
                    Directory.Delete(directoryPath, true);
                }

                return true;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                Logger.Warning(ex, "Could not delete directory {DirectoryPath}", directoryPath);
                return false;
            }
        }

        public void TryEmptyDirectory(string directoryPath)
        {
            TryCleanDirectory(directoryPath, _ => true);

            if (!Directory.Exists(directoryPath))
            {
                return;
            }

            foreach (var subdirectory in Directory.GetDirectories(directoryPath))
            {
                TryDeleteDirectory(subdirectory);
            }
        }

        public void TryCleanDirectory(string directoryPath, Predicate<FileInfo> shouldDeleteFile)
        {
            if (!Directory.Exists(directoryPath))
            {
                return;
            }

            foreach (var file in new DirectoryInfo(directoryPath).GetFiles())
            {
                if (shouldDeleteFile(file))
                {
                    TryDeleteFile(file.FullName);
                }
            }
        }
    }
}
