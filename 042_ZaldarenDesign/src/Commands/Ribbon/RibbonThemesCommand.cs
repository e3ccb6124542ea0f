/*
 * Ribbon button that shows a thumbnail of the current slide's master and opens a theme picker
 * popup. OnUpdate redraws the thumbnail only when the master's Guid or Version changes. Picking a
 * theme runs RibbonThemeGalleryCommand.AddTheme inside a "replace design" undo group. In master
 * view it then points the slide strip at the masters that were added.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.ThreeSixty;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Windows;
using Zaldaren.Design.UI.Ribbon.Widgets;
using WinForms = System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonThemesCommand : BaseCommand, IRibbonPopupCommand
{
    internal RibbonThemesCommand()
    {
        Enabled = false;
        Visible = true;
        // new Bitmap copies the stock image, so drawing the thumbnail into it leaves the stock
        // image unchanged.
        Image = new Bitmap(Resources.StockResources.GetSharedImage(Resources.StockImages.Theme));
        Events = ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "H";
    }

    public override string Text => Properties.Resources.ThemesNewLine;

    public override string ToolTipTitle => Resources.Properties.Resources.ChangeThemeToolTip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;

        if (ProjectProvider.CurrentSlide != null)
        {
            // The cached guid starts at Guid.Empty and the version at -1, so the first update with
            // a slide draws the thumbnail.
            int version = ProjectProvider.CurrentSlide.MasterSlide.Version;
            if (masterslideguid != ProjectProvider.CurrentSlide.MasterSlide.Guid || masterversion != version)
            {
                // The whole 28x28 thumbnail is scaled into a 28x28 area offset by 2 pixels. When
                // there is no thumbnail, the cache is still updated, so no redraw is attempted
                // until the master or its version changes.
                Rectangle destRect = new Rectangle(2, 2, 28, 28);
                var image = ProjectProvider.CurrentSlide.MasterSlide.Thumbnail28x28;
                if (image != null)
                {
                    using (Graphics graphics = Graphics.FromImage(Image!))
                    {
                        graphics.DrawImage(image, destRect, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }
                }
                masterversion = version;
                masterslideguid = ProjectProvider.CurrentSlide.MasterSlide.Guid;
            }
        }
    }

    private void popup_ThemeSelected(object? sender, ThemeSelectedEventArgs e)
    {
        using (new WaitCursor())
        {
            if (ProjectProvider.CurrentSlide is not null)
            {
                // This outer group is opened with no action; AddTheme opens its own group inside
                // it.
                using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.ReplaceDesign, null))
                {
                    if (e.Theme is not null)
                    {
                        // EndStageUpdate is in finally so the strip's stage update always ends,
                        // even if AddTheme throws.
                        SlideView.Strip.BeginStageUpdate();
                        try
                        {
                            List<IMasterSlide>? masterSlides = RibbonThemeGalleryCommand.AddTheme(e);
                            // Only in master view, and only when AddTheme succeeded: each added
                            // master the strip can select sets its theme and default layout, so
                            // the last selectable master wins.
                            if (View == Views.Master && masterSlides is not null)
                            {
                                foreach (IMasterSlide masterSlide in masterSlides)
                                {
                                    if (SlideView.Strip.CanSelectMaster(masterSlide))
                                    {
                                        SlideView.Strip.Theme = masterSlide.Theme;
                                        SlideView.Strip.DefaultLayout = masterSlide;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            SlideView.Strip.EndStageUpdate(false);
                        }

                        // The default theme's masters are added to the undo group after AddTheme
                        // has run.
                        undoGroup.Add(Project.DefaultTheme.MasterSlides);
                    }
                    else
                    {
                        // A popup event with no theme shows the invalid-theme warning and changes
                        // nothing.
                        MessageBoxEx.ShowWarning(Resources.StockResources.GetString("InvalidTheme"));
                    }
                }
            }
        }
    }

    private ThemeRibbonPopup? popup;
    /// <summary>
    /// Version and Guid of the master last drawn into the icon, compared in OnUpdate.
    /// </summary>
    private int masterversion = -1;
    private Guid masterslideguid = Guid.Empty;

    public IRibbonPopup? Popup
    {
        get
        {
            if (popup is null)
            {
                popup = new ThemeRibbonPopup();
                popup.ThemeSelected += popup_ThemeSelected;
            }
            return popup;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup is not null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
