/*
 * Implements the dialog's recover and save-as actions for a set of auto-recovered files. Recover
 * copies the chosen file over the project path, opens it, updates the recent-file list, and
 * reports the outcome through the close callback. Save copies the chosen file to a user-picked
 * path and leaves the dialog open. Load, recover and save events are each sent to Analytics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using ICommand = System.Windows.Input.ICommand;

namespace Zaldaren.Design.UI.AutoRecovery
{
    internal sealed class AutoRecoveryViewModel : NotifyPropertyChangedSource
    {
        private readonly string projectFilePath;

        public AutoRecoveryViewModel(string projectFilePath, FileInfo[] autoRecoveryFiles, Action<OpenResult> closeAction)
        {
            this.projectFilePath = projectFilePath;
            // Select is deferred, so each enumeration by a binding creates new RecoverableFile
            // instances.
            RecoverableFiles = autoRecoveryFiles.Select((recoveredFileInfo) => new RecoverableFile(projectFilePath, recoveredFileInfo));

            // The command parameter must be a RecoverableFile. Whatever Recover returns is passed
            // to closeAction, which closes the dialog.
            RecoverProject = new Zaldaren.Wpf.Command((item) =>
            {
                closeAction(Recover((RecoverableFile)item));
            });

            SaveProject = new Zaldaren.Wpf.Command((item) =>
            {
                Save((RecoverableFile)item);
            });

            // Only file names, not directories, are joined with commas for the load event.
            Zaldaren.Instances.Analytics.Track("auto-recovery-form-load", new Dictionary<string, object>{
                {"auto-recovery-files", string.Join(",", autoRecoveryFiles.Select(file => file.Name))}
            }) ;
        }

        public IEnumerable<RecoverableFile> RecoverableFiles { get; }

        public ICommand RecoverProject { get; }

        public ICommand SaveProject { get; }

        
        /// <summary>
        /// Worked cases: a failed copy gives ErrorFileNotFound and skips opening. A copy followed
        /// by a failed open leaves the result as Error. A copy followed by a successful open gives
        /// Success. Every outcome is tracked before it is returned.
        /// </summary>
        private OpenResult Recover(RecoverableFile item)
        {
            OpenResult result = OpenResult.Error;
            try
            {
                // Overwrites the project file in place with the recovered copy.
                File.Copy(item.RecoveredFileInfo.FullName, projectFilePath, true);
            }
            catch (Exception)
            {
                MessageBoxEx.ShowError(
                    string.Format(Properties.Resources.ProjectCannotBeOpened, projectFilePath));

                result = OpenResult.ErrorFileNotFound;
            }

            if (result != OpenResult.ErrorFileNotFound && OpenProject(projectFilePath))
            {
                ProjectFile.Current.FileName = projectFilePath;
                ProjectFile.Current.AutoRecovered = true;

                // The project path is added to the recent-file list and the recovered file's path
                // is removed, so the list points at the project rather than the recovery copy.
                MainFormBase.Current.AddToMru(projectFilePath);
                MainFormBase.Current.RemoveFromMru(item.RecoveredFileInfo.FullName);
                result = OpenResult.Success;
            }

            Zaldaren.Instances.Analytics.Track("auto-recovery-form-recover", new Dictionary<string, object>{
                {"auto-recovery-files", item.RecoveredFileInfo.Name},
                {"auto-recovery-result", result.ToString()}
            });

            return result;
        }

        public void Save(RecoverableFile item)
        {
            string newFileName;
            int filterIndex;
            // If the user cancels the browse, the method returns before tracking or copying
            // anything.
            if (!SaveAsCommand.Browse(projectFilePath, out filterIndex, out newFileName))
                return;

            Zaldaren.Instances.Analytics.Track("auto-recovery-form-save", new Dictionary<string, object>{
                {"auto-recovery-files", item.RecoveredFileInfo.Name},
            });

            try
            {
                File.Copy(item.RecoveredFileInfo.FullName, newFileName, true);
            }
            catch (Exception ex)
            {
                // A copy failure is reported with the exception's own message.
                MessageBoxEx.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// ErrorFileNotFound is reported through CheckOpenResult. Any other negative result gets
        /// the generic cannot-open message. Only a non-negative result returns true.
        /// </summary>
        private static bool OpenProject(string projectFile)
        {
            OpenResult openResult = Commands.Command.Open(projectFile, true);

            if (openResult == OpenResult.ErrorFileNotFound)
            {
                Commands.Command.CheckOpenResult(openResult, projectFile);
                return false;
            }

            if (Commands.Command.IsNegativeOpenResult(openResult))
            {
                MessageBoxEx.ShowError(
                    string.Format(Properties.Resources.ProjectCannotBeOpened, projectFile));
                return false;
            }
            
            return true;
        }
    }
}
