namespace Zaldaren.IO
{
    /// <summary>
    /// Assists with retrieving information about paths.
    /// </summary>
    public interface IPathHelper
    {
        /// <summary>
        /// Gets the full path to the application's temporary directory.
        /// </summary>
        /// <returns>A string representing the full path.</returns>
        string GetTempPath();

        /// <summary>
        /// Gets the path to a new temp file with a given file extension.
        /// </summary>
        /// <param name="fileExtension">A string containing the file's extension without a leading '.'.</param>
        /// <returns>A string representing the full path.</returns>
        string GetTempFileName(string fileExtension);

        /// <summary>
        /// Gets a string containing an template based on date and time
        /// to be used for the application's temporary folders.
        /// </summary>
        string GetTempFolderFullName();

        /// <summary>
        /// Determines whether the specified file path is valid.
        /// </summary>
        /// <remarks>Note that this does not check if path exists.</remarks>
        /// <param name="filePath">The file path to check.</param>
        /// <returns>true for a valid path; otherwise false.</returns>
        bool IsValidFilePath(string filePath);
    }
}
