/*
 * Lets the user pick a cursor file and creates a cursor from it in the current project. It then
 * passes that cursor's id to MouseCursorCommand. The static Browse helper runs the file dialog and
 * returns the chosen path through its ref parameter.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.VisualStyles;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design;

namespace ElbeLia.Commands;

public sealed class RibbonBrowseForCursorsCommand : BaseCommand
{
    internal RibbonBrowseForCursorsCommand()
    {
        ShowF1 = false;
        Image = StockResources.GetSharedImage(StockImages.Cursor32);
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.ViewChanged;
    }

    public override string Text => Resources.BrowseForCursorsDotDotDot;

    public override string ToolTipTitle => Resources.BrowseForCursors;

    protected override void OnExecute(params object[] values)
    {
        string fileName = string.Empty;

        // A current slide is required, and the dialog must return OK.
        if (ProjectProvider.CurrentSlide is not null && Browse(ref fileName))
        {
            // The created cursor is cast to IRibbonGalleryButtonContent to read its Id.
            MouseCursorCommand.CreateMouseCursor(((IRibbonGalleryButtonContent)StoryFile.CurrentProject!.CursorContext.CreateCursor(fileName)).Id);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject;
        Visible = true;
    }

    /// <summary>
    /// Browses for a cursor file
    /// </summary>
    /// <param name="fileName">The file name to update with</param>
    /// <returns>A value that indicates the result of the browse operation</returns>
    public static bool Browse(ref string fileName)
    {
        using OpenFileDialog dlg = new OpenFileDialog();
        dlg.Title = Resources.BrowseForCursors;
        dlg.Filter = Resources.CursorFilesFilter;
        // FilterIndex is one-based, so this preselects the second filter entry.
        dlg.FilterIndex = 2;
        dlg.DefaultExt = ".cur|.ani";

        var cursorsPath = "";

        try
        {
            // Any failure building the Windows cursors folder path is swallowed. InitialDirectory
            // then stays empty, and the dialog picks its own start folder.
            cursorsPath =
                Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\" + Resources.CursorsFolder;
        }
        catch
        {
        }

        dlg.InitialDirectory = cursorsPath;
        // The caller's value pre-fills the file name; on cancel fileName is left unchanged and
        // false is returned.
        dlg.FileName = fileName;

        if (Dialog.ShowDialog(dlg) == DialogResult.OK)
        {
            fileName = dlg.FileName;
            return true;
        }

        return false;
    }
}
