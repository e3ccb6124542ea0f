using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.ThreeSixty;
using Zaldaren.Ribbon.Items;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Ribbon gallery of design themes; AddTheme is shared with the themes popup command.
/// </summary>
public sealed class RibbonThemeGalleryCommand : BaseCommand, IRibbonWidgetCommand
{

    private ThemeGallery? gallery;

    internal RibbonThemeGalleryCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "H";
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // An empty Guid stands for "no slide", so a gallery loaded for a project reloads when the
        // slide goes away and when the project changes.
        Guid guid = Guid.Empty;
        if (ProjectProvider.CurrentSlideBase != null)
        {
            guid = Project.Guid;
        }
        if (gallery != null && gallery.ProjectGuid != guid)
        {
            gallery.LoadThemes();
        }

        Enabled = HasProject && ProjectProvider.CurrentSlide != null && !EditingShapeState && !EditingSlideDraw;
        gallery?.UpdateSelection();
    }

    private void gallery_ThemeSelected(object? sender, ThemeSelectedEventArgs e)
    {
        AddTheme(e);
    }

    /// <summary>
    /// Applies a selected theme or master in one undo group and returns the added masters, or null
    /// when there is no current slide or applying it fails.
    /// </summary>
    public static List<IMasterSlide>? AddTheme(ThemeSelectedEventArgs e)
    {
        if (ProjectProvider.CurrentSlide is ISlide currentSlide)
        {
            // Theme provider updates are batched for the whole change; the outer finally always
            // ends the batch and raises ThemesModified, even on failure.
            ThemesProvider.Current.BeginUpdate();
            try
            {
                using (new WaitCursor())
                {
                    try
                    {
                        SlideView.Commit(false, true);
                        // The undo group's action reloads the gallery so it shows the themes as
                        // they are after undo or redo.
                        using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.ModifyTheme, new Action(delegate
                        {
                            Command.GetCommand<RibbonThemeGalleryCommand>().gallery!.LoadThemes();
                        })))
                        {
                            List<ISlide> toUpdate = [];
                            IMasterSlide masterSlide = currentSlide!.MasterSlide;
                            // The reason chooses the slides to move onto the new theme: those
                            // sharing the current master, all slides, or the root slides of the
                            // formatter context; they are added to the undo group before being
                            // changed.
                            if (e.Reason == ThemeSelectionReason.ApplyToMatching)
                            {
                                foreach (IScene scene in Project.GetAllScenes())
                                {
                                    foreach (ISlide slide in scene.Slides)
                                    {
                                        if (slide.MasterSlide == masterSlide)
                                        {
                                            undoGroup.Add(slide);
                                            toUpdate.Add(slide);
                                        }
                                    }
                                }
                            }
                            else if (e.Reason == ThemeSelectionReason.ApplyToAll)
                            {
                                foreach (IScene scene in Project.GetAllScenes())
                                {
                                    foreach (ISlide slide in scene.Slides)
                                    {
                                        undoGroup.Add(slide);
                                        toUpdate.Add(slide);
                                    }
                                }
                            }
                            else if (e.Reason == ThemeSelectionReason.AddTransition)
                            {
                                foreach (ISlide slide in FormatterContext.Slides.Select(slide => slide.RootSlide))
                                {
                                    undoGroup.Add(slide);
                                    toUpdate.Add(slide);
                                }
                            }

                            List<IMasterSlide> themeMasterSlides;
                            if (e.Theme is ITheme theme)
                            {
                                // The default-theme masters are recorded for undo before
                                // InternalAddTheme changes the set.
                                foreach (IMasterSlide slide in Project.DefaultTheme.MasterSlides)
                                {
                                    undoGroup.Add(slide);
                                }

                                themeMasterSlides = Project.InternalAddTheme(theme);
                            }
                            else
                            {
                                // A selection that is not an ITheme is treated as a single master;
                                // a selection of any other type throws and ends in the
                                // invalid-theme warning.
                                themeMasterSlides = [(IMasterSlide)e.Theme];
                            }

                            if (e.Reason == ThemeSelectionReason.AddAsNew)
                            {
                                foreach (IMasterSlide themeMasterSlide in themeMasterSlides)
                                {
                                    themeMasterSlide.Preserve = true;
                                }

                            }

                            // For any whole-theme change other than a transition, the old master
                            // is detached from its theme.
                            if (e.Theme is ITheme && e.Reason != ThemeSelectionReason.AddTransition)
                            {
                                // when adding from Theme GALLARY it may or may not ADD the theme - in that case the theme may not be attached to the new theme
                                masterSlide.Theme.RemoveMaster(masterSlide);
                            }

                            using (new BatchOperation("Modify Theme", currentSlide.Project, true, nameof(AddTheme)))
                            {
                                // Slides are moved only onto the new master with role "Content";
                                // if the theme has none, the slides keep their masters.
                                IMasterSlide? masterSlide1 = themeMasterSlides.Find((IMasterSlide m) => m.Role == "Content");
                                if (masterSlide1 is not null)
                                {
                                    foreach (ISlide item in toUpdate)
                                    {
                                        item.MasterSlide = masterSlide1;
                                    }
                                }
                            }

                            // Colour, font and effect icons follow the current master, so they are
                            // refreshed at once.
                            Command.GetCommand("RibbonThemeColors")!.Update();
                            Command.GetCommand("RibbonThemeFonts")!.Update();
                            Command.GetCommand("RibbonThemeEffects")!.Update();

                            return themeMasterSlides;
                        }
                    }
                    catch
                    {
                        MessageBoxEx.ShowWarning(Zaldaren.Resources.StockResources.GetString("InvalidTheme"));
                        return null;
                    }
                    finally
                    {
                        Project.MakeDirty(true);
                        SlideView.Stage.Invalidate();
                        SlideView.NotesTextBox.NotifyThemeChanged();
                    }
                }
            }
            finally
            {
                ThemesProvider.Current.EndUpdate();
                UICommands.NotifyEventChanged(ProjectEvent.ThemesModified);
            }
        }

        return null;
    }

    public ThemeGallery Gallery
    {
        get
        {
            if (gallery is null)
            {
                gallery = new ThemeGallery
                {
                    Command = this
                };
                gallery.ThemeSelected += gallery_ThemeSelected;
            }
            return gallery;
        }
    }

    public WidgetBase Widget => Gallery;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }
}
