/*
 * Ribbon command that lets the user pick a theme file and apply it. The file is loaded through the
 * themes provider and added using the apply-to-matching selection. In slide view it also updates
 * the slide strip's theme and default layout. Strip updates are bracketed by a begin/end stage
 * update, and an unreadable theme produces a warning.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;

using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonBrowseForThemeCommand : BaseCommand
    {
        internal RibbonBrowseForThemeCommand()
        {
            ShowF1 = false;
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.customThemeXPTaskPane32x32);
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.BrowseForThemesDotDotDot;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.BrowseForThemesToolTipTitle;
            }
        }

        /// <summary>
        /// Opens the dialog only when a current slide exists; cancelling it or having no slide
        /// leaves everything unchanged.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            var fileName = string.Empty;

            if (ProjectProvider.CurrentSlide != null && Browse(ref fileName))
            {
                // A null result means the file could not be loaded as a theme, which leads to the
                // warning below.
                var theme = ThemesProvider.Current.LoadCustomTheme(fileName);
                if (theme != null)
                {
                    // Every BeginStageUpdate here is paired with EndStageUpdate in the finally
                    // block, so the strip leaves update mode even if adding the theme throws.
                    SlideView.Strip.BeginStageUpdate();
                    try
                    {
                        // The ApplyToMatching reason is passed on to
                        // RibbonThemeGalleryCommand.AddTheme, which returns the resulting masters.
                        var masters = RibbonThemeGalleryCommand.AddTheme(new UI.Ribbon.Widgets.ThemeSelectedEventArgs(theme, ThemeSelectionReason.ApplyToMatching));
                        if (View == Views.Slide)
                        {
                            // Each master the strip accepts overwrites the theme and default
                            // layout, so the last acceptable master in the list wins.
                            foreach (var master in masters)
                            {
                                if (SlideView.Strip.CanSelectMaster(master))
                                {
                                    SlideView.Strip.Theme = master.Theme;
                                    SlideView.Strip.DefaultLayout = master;
                                }
                            }
                        }



                    }
                    finally
                    {
                        SlideView.Strip.EndStageUpdate(false);
                    }
                }
                else
                {
                    MessageBoxEx.ShowWarning(StockResources.GetString("InvalidTheme"));
                }
            }
        }

        protected override void OnUpdate()
        {
            // Enabled whenever a project is open; OnExecute still checks for a current slide.
            Enabled = HasProject;
            Visible = true;
        }

        /// <summary>
        /// The ref argument both seeds the dialog's file name and receives the chosen path; it
        /// changes only when the user confirms with OK, which is also the only case returning true.
        /// </summary>
        public static bool Browse(ref string fileName)
        {
            using (var fileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                fileDialog.Title = Zaldaren.Resources.Properties.Resources.BrowseForThemeDialogTitle;
                fileDialog.Filter = Workspace.ThemeOpenFilter;
                // The index is one-based, so this preselects the second entry of the theme filter
                // list.
                fileDialog.FilterIndex = 2;
                fileDialog.DefaultExt = ThemesProvider.Current.ThemeExtension;
                fileDialog.InitialDirectory = ThemesProvider.Current.UserThemesPath;
                fileDialog.FileName = fileName;
                if (Dialog.ShowDialog(fileDialog) == DialogResult.OK)
                {
                    fileName = fileDialog.FileName;
                    return true;
                }

                return false;
            }
            
        }
    }
}
