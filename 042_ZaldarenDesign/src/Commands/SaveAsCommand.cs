/*
 * Runs the Save As flow for the current project. OnExecute passes the project's file name and its
 * new and template flags to Browse. Browse prepares a default name and shows a SaveFileDialog,
 * whose FileOk handler rejects illegal names. CompleteFileName then forces the final extension and
 * remembers the chosen folder. Save then writes either a project or a template, depending on the
 * chosen one-based filter index.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Windows.Forms.Configuration;

namespace Zaldaren.Design.Commands;

public class SaveAsCommand : BaseCommand
{
    protected internal SaveAsCommand()
    {
        // The command starts disabled and OnUpdate enables it once a project is open.
        Events = ProjectEvent.CurrentProjectChanged;
        Enabled = false;
        Visible = true;
    }

    public override string Text
    {
        get
        {
            return Design.Properties.Resources.SaveAsCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Design.Properties.Resources.SaveAsCommandToolTipTitle;
        }
    }

    /// <summary>
    /// This value is compared with the one-based SaveFileDialog.FilterIndex to decide between a
    /// template save and a project save.
    /// </summary>
    protected const int SaveAsTemplateIndex = 2;


    protected override void OnExecute(params object[] values)
    {
        int filterIndex;
        string fileName;
        if (Browse(ProjectFile.Current.FileName, out filterIndex, out fileName, ProjectFile.Current.IsNew, ProjectFile.Current.IsTemplate))
        {
            Save(ProjectFile.Current, fileName, filterIndex);
        }
    }

    /// <summary>
    /// Returns true only when the user presses OK and Workspace.CanSaveToFile accepts the name. On
    /// a true result, filterIndex and fileName hold the dialog's final choice. On false they keep
    /// the defaults prepared before the dialog was shown.
    /// </summary>
    public static bool Browse(string projectFile, out int filterIndex, out string fileName, bool isNew = false, bool isTemplate = false)
    {
        using (var dialog = new SaveFileDialog())
        {             

            // Description
            dialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectSaveFilter;

            // Default extension
            dialog.DefaultExt = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultExt;              

            // current file directory
            dialog.InitialDirectory = GetInitialDirectory(projectFile);
            // The handler is static and is removed in the finally block, so it comes off even if
            // showing the dialog throws.
            dialog.FileOk += dialog_FileOk;
            try
            {                     
                // Get default project file name
                fileName = isNew ? Path.GetFileNameWithoutExtension(projectFile) : Path.GetFileName(projectFile);                    
                dialog.AddExtension = true; // always add the extension
                // use template initial filter index
                if (isTemplate) 
                { 
                    // Templates open with the template filter preselected and the template
                    // extension on the default name.
                    dialog.FilterIndex = SaveAsTemplateIndex;
                    fileName = Path.ChangeExtension(fileName, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultTemplateExt);
                }
                else
                {     
                    fileName = AddExtension(fileName);
                }
                    

                // chosen index
                filterIndex = dialog.FilterIndex;

                // Dialog file name
                dialog.FileName = fileName;

                // Show dialog
                if (Dialog.ShowDialog(dialog) == DialogResult.OK && Workspace.CanSaveToFile(dialog.FileName))
                {
                    // The filter index is read again because the user may have switched filters in
                    // the dialog.
                    filterIndex = dialog.FilterIndex;
                    // The returned name carries the extension that matches the filter the user
                    // finally chose.
                    fileName = CompleteFileName(dialog.FileName, filterIndex);                        
                    return true;
                }
                    
                // Cancel, or a name that CanSaveToFile refuses, both return false.
                return false;
            }

            finally
            {                     
                // Detaching here runs on every exit path, including the early returns above.
                dialog.FileOk -= dialog_FileOk;
            }
        }
    }

  

    /// <summary>
    /// Falls back to the default project directory when the stored path is rejected as invalid or
    /// too long.
    /// </summary>
    protected static string GetInitialDirectory(string projectFile)
    {
        try  // Will sometimes get a path is too long error.
        {
            return Path.GetDirectoryName(projectFile);
        }
        catch (Exception ex) when (ex is ArgumentException or PathTooLongException)
        {
            return Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.DefaultProjectDirectory;
        }
    }

    /// <summary>
    /// Replaces whatever extension the user typed. Example: "C:\Docs\Report.txt" with filter 2
    /// becomes "C:\Docs\Report" plus the template extension, and TemplateDirectory becomes
    /// "C:\Docs". With any other filter the project extension is used and the folder is remembered
    /// through ProjectBrowseFolder.
    /// </summary>
    protected static string CompleteFileName(string chosenFileName, int filterIndex)
    {
        string fileName;

        if (filterIndex == SaveAsTemplateIndex)
        {
            fileName = Path.ChangeExtension(chosenFileName, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultTemplateExt);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TemplateDirectory = Path.GetDirectoryName(fileName);
        }
        else
        {
            fileName =  Path.ChangeExtension(chosenFileName, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultExt);
            ProjectBrowseFolder.Remember(Path.GetDirectoryName(fileName));
        }

        return fileName;
    }

    /// <param name="filterIndex">One based</param>
    protected static bool Save(ProjectFile projectFile, string fileName, int filterIndex)
    {
        // Every filter index other than the template index saves as a project file. The bool
        // result comes from the chosen save method.
        if (filterIndex != SaveAsTemplateIndex) // One based
        {
            return projectFile.SaveToFile(fileName);
        }

        return projectFile.SaveToTemplate(fileName);
    }

    protected static bool ConfirmLegalFileName(string fileName)
    {
        // Only the file-name part is checked. Null or empty input passes through unchanged, and
        // the test below rejects it.
        string name = string.IsNullOrEmpty(fileName) ? fileName : Path.GetFileName(fileName);
        
        // A rejected name shows a warning before false is returned.
        if (string.IsNullOrEmpty(name) || !FileHelper.IsLegalName(name))
        {
            MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.InvalidFilename);
            return false;
        }
            

        return true;
    }
        

    /// <summary>
    /// This swaps any existing extension rather than appending one: "Report.old" becomes "Report"
    /// plus the default project extension.
    /// </summary>
    private static string AddExtension(string filename)
    {
        return Path.ChangeExtension(filename, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultExt);
    }

    /// <summary>
    /// Setting e.Cancel keeps the SaveFileDialog open, so the user can correct an illegal name
    /// without the dialog closing.
    /// </summary>
    private static void dialog_FileOk(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // If the sender is not a SaveFileDialog, box is null and reading FileName throws inside
        // the try below. The name then stays empty, and ConfirmLegalFileName rejects it.
        var box = sender as SaveFileDialog;
        var fileName = string.Empty;

        try
        {
            fileName = box.FileName;
        }
        catch
        {
        }

        if (!ConfirmLegalFileName(fileName))
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// The command is always visible and is enabled whenever a project is loaded.
    /// </summary>
    protected override void OnUpdate()
    {
        Enabled = HasProject;
        Visible = true;
    }
}
