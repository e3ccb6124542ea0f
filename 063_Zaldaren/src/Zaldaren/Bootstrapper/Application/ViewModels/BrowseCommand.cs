/*
 * Lets the user pick the install folder in a folder dialog and writes the choice back to the
 * shared install options only when the dialog returns OK; cancelling leaves the folder unchanged.
 * The dialog opens at the nearest existing ancestor of the current folder, because the target may
 * not exist yet.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using Zaldaren.Bootstrapper.Application.Properties;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class BrowseCommand : ICommand
    {
        private readonly IInstallOptions options;

        public BrowseCommand(IInstallOptions options)
        {
            this.options = options;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                Description = Properties.Resources.BrowseForFolderDescription,
                SelectedPath = GetBrowsePath()
            })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    options.InstallFolder = dialog.SelectedPath;
                }
            }
        }

        public event EventHandler CanExecuteChanged;

        private string GetBrowsePath()
        {
            string path = options.InstallFolder;
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            // Walks up the path until a directory exists: for C:\Apps\New\Tool with only C:\Apps
            // present, this yields C:\Apps; it returns null if even the root is missing.
            while (!Directory.Exists(path))
            {
                DirectoryInfo parent = Directory.GetParent(path);
                if (parent == null)
                {
                    return null;
                }

                path = parent.FullName;
            }

            return path;
        }
    }
}
