/*
 * Describes one recoverable file for display: its FileInfo and a text built from the project
 * file's name and the recovery file's creation time.
 */
using System.IO;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.UI.AutoRecovery
{
    public sealed class RecoverableFile : NotifyPropertyChangedSource
    {
        public RecoverableFile(string projectFile, FileInfo recoveredFile)
        {
            RecoveredFileInfo = recoveredFile;
            // Path.GetFileName drops the directory, so only the project's file name appears in the
            // text.
            DisplayText = string.Format(Properties.Resources.RecoverableFileDisplayText, Path.GetFileName(projectFile), RecoveredFileInfo.CreationTime);
        }

        public string DisplayText { get; }

        public FileInfo RecoveredFileInfo { get; }
    }
}
