namespace Zaldaren.IO
{
    using System;
    using System.IO;

    /// <summary>
    /// Cleans the file system of the application's temp files and folders
    /// </summary>
    public interface IFileSystemCleaner
    {
        /// <summary>
        /// Tries to delete a temp file.
        /// </summary>
        /// <param name="filePath">Path to the file to delete</param>
        /// <returns>True if the delete succeeded, otherwise false</returns>
        bool TryDeleteFile(string filePath);

        /// <summary>
        /// Tries to delete an entire temp directory.
        /// </summary>
        /// <param name="directoryPath">Path of the directory to delete</param>
        /// <returns>True if the delete succeeded, otherwise false</returns>
        bool TryDeleteDirectory(string directoryPath);

        /// <summary>
        /// Empty the specified directory.
        /// </summary>
        /// <param name="directoryPath">Path of the directory to empty.</param>
        void TryEmptyDirectory(string directoryPath);

        /// <summary>
        /// Cleans the specified directory, removing the specified files.
        /// </summary>
        /// <param name="directoryPath">Path of the directory to clean.</param>
        /// <param name="shouldDeleteFile">Predicate function to be run over each file returning true if the file should be deleted.</param>
        void TryCleanDirectory(string directoryPath, Predicate<FileInfo> shouldDeleteFile);
    }

}
