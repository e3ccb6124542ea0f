/*
 * Saves the current slide's theme as a user theme. OnExecute builds a unique default name in the
 * user themes folder and lets the user confirm it in Browse. It then saves a clone of the theme to
 * the chosen file. Only after a successful save is the clone registered as a custom theme, and the
 * ChangeTheme command asked to refresh.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class SaveThemeCommand : BaseCommand
{
    /// <summary>
    /// This is the base of the default file name, to which the theme extension is added.
    /// </summary>
    private const string ThemeFolderName = "Theme";

    internal SaveThemeCommand()
    {
        ShowF1 = false;
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Palette);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
    }

    public override string Text
    {
        get
        {
            return Resources.SaveThemeCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.SaveThemeCommandToolTipTitle;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        string path = ThemesProvider.Current.UserThemesPath;

        // Get default project file name
        string fileName = FileHelper.GetUniqueFileName(System.IO.Path.Combine(path, ThemeFolderName + ThemesProvider.Current.ThemeExtension));
        
        // The rest of the save runs only when a unique name was produced.
        if (fileName != null)
        {
            // The extension is stripped and the folder kept, and the dialog's DefaultExt supplies
            // the extension again.
            fileName = System.IO.Path.Combine(path, System.IO.Path.GetFileNameWithoutExtension(fileName));
             
            // Without a current slide there is no theme to save, and the dialog is not shown.
            if(ProjectProvider.CurrentSlide != null && Browse(ref fileName))
            {
                // Clone theme 
                ITheme theme = (ITheme)ProjectProvider.CurrentSlide.Theme.Clone();

                // A failed save leaves the theme list and the ChangeTheme command untouched.
                if (theme.SaveToFile(fileName))
                {
                    ThemesProvider.Current.AddCustomTheme(theme);

                    // If no command is registered as "ChangeTheme", or it has another type, the
                    // as-cast yields null and the refresh is skipped.
                    ChangeThemeCommand cmd = Command.GetCommand("ChangeTheme") as ChangeThemeCommand;

                    if (cmd != null)
                        cmd.RefreshTheme();
                }
            }
        }
    }
            
    protected override void OnUpdate()
    {
        // The command is enabled only in Design view with a project and a current slide, and it is
        // always visible.
        Enabled = View == ViewType.Design && HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;
    }

    /// <summary>
    /// fileName is replaced only when the user presses OK, and the method then returns true.
    /// Otherwise the value passed in is left as it was.
    /// </summary>
    public static bool Browse(ref string fileName)
    {
        using (var dialog = new SaveFileDialog())
        {                 
            // Description
            dialog.Title = Resources.SaveCurrentThemeDialogTitle;
            dialog.Filter = Workspace.ThemeSaveFilter;

            // Filter index
            dialog.FilterIndex = 1;

            // Default extension
            dialog.DefaultExt = ThemesProvider.Current.ThemeExtension;

            // current file directory
            dialog.InitialDirectory = ThemesProvider.Current.UserThemesPath;

            // Get default project file name
            dialog.FileName = fileName;

            // Show dialog
            if (Dialog.ShowDialog(dialog) == DialogResult.OK)
            {
                fileName = dialog.FileName;

                return true;
            }

            return false;
        }
    }
}
