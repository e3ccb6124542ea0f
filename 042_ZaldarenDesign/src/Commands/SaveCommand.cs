/*
 * Saves the current project on Ctrl+S. Pending slide edits are committed first. A new or unnamed
 * project is handed to the "SaveAs" command. When the file on disk has changed, the user chooses
 * between saving a copy, overwriting and cancelling, and a copy gets a unique name next to the
 * original before project.Save runs.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class SaveCommand : BaseCommand
{
    protected SaveCommand()
    {
        Shortcut = (Shortcut)(Keys.Control | Keys.S);
        Events = ProjectEvent.CurrentProjectChanged;
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Save);
    }

    public override string Text
    {
        get
        {
            return Resources.SaveCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.SaveCommandToolTipTitle;
        }
    }
            
    protected override void OnExecute(params object[] values)
    {
        // Force commit
        if (SlideView != null)
            SlideView.Commit(true, true);

        ProjectFile project = Design.ProjectFile.Current;
        // Nothing happens when no project is loaded or a save is already running, so a second
        // Ctrl+S during a save is ignored.
        if (project != null && !project.Saving)
        {             
            if (project.IsNew || string.IsNullOrEmpty(project.FileName))
            {
                // Create a new file.
                Command.GetCommand("SaveAs").Execute();
                // The method returns right after SaveAs, so project.Save below is not also run for
                // the same request.
                return;
            }               
            
            if (project.CheckIfFileChanged())
            {
                // Yes leads to the copy branch below. No falls through and overwrites the existing
                // file. Cancel stops the save.
                var result = MessageBoxEx.Show(string.Format(Resources.SaveConfirmation, Path.GetFileName(project.FileName)), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, new[] { Resources.MessageBoxButtonSaveACopy, Resources.MessageBoxButtonOverwrite, Resources.MessageBoxCancelButton });

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    string fileName = project.FileName;
                    // The copy name is built from the SaveAsCopyFileNameFormat resource and the
                    // original base name. It keeps the original extension and sits in the same
                    // folder.
                    string copyFileName = Path.Combine(Path.GetDirectoryName(fileName), string.Format(Resources.SaveAsCopyFileNameFormat, Path.GetFileNameWithoutExtension(fileName)) + Path.GetExtension(fileName));
                    copyFileName = FileHelper.GetUniqueFileName(copyFileName);
                    // The project's FileName now points at the unique copy path before Save runs.
                    project.FileName = copyFileName;
                }
            }

            project.Save();
        }
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject;
        Visible = true;
    }
}
