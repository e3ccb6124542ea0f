/*
 * Names log files by a base name, hands out new and most recent log paths, and prunes existing
 * files.
 */
namespace Zaldaren.Diagnostics
{
    public interface ILogFileManager
    {
        string LogFileBaseName { get; }
        string GetNewLogFilePath();
        string GetMostRecentLogFilePath();
        void PruneExistingLogFiles();
    }
}
