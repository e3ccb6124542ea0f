/*
 * Shows an "A" drawn in the theme's major font as its ribbon icon and applies font sets picked in
 * its popup. A popup selection commits slide-view edits and opens an undo group. It then writes
 * the fonts to the current master (Matching) or to every default-theme master with the same role
 * (other scopes); Selected writes nothing. Afterwards it marks the project dirty, redraws and
 * updates the font-name command. OnUpdate repaints the icon only when the major font name changes,
 * drawing through a buffered context on the image's device context.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using Zaldaren.Drawing;
using WinFormsCommand = Zaldaren.Windows.Forms.CommandAttribute;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonThemeFontsCommand : BaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Name last used for the icon. It can hold a fallback name, not the theme's, after the
    /// installed-font checks below.
    /// </summary>
    private string majorfontname = string.Empty;
    private ThemeFontsRibbonPopup? popup;

    internal RibbonThemeFontsCommand()
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.Style);
        Visible = true;
        Enabled = false;

        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "TF";
    }

    public override string Text => Properties.Resources.Fonts;

    public override string ToolTipTitle
    {
        get
        {
            if(ProjectProvider.CurrentSlide != null)
            {
                // The tooltip shows the font set name of the current slide's top-level master.
                IThemeFonts themeFonts = ProjectProvider.CurrentSlide.MasterSlide.TopLevel.Fonts;
                return string.Format(Properties.Resources.ModifyThemeFontsCurrent, themeFonts.Name);
            }
            else
            {
                return Properties.Resources.ThemeFontsToolTip;
            }
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    private void popup_ThemeFontsSelected(object? sender, UI.Ribbon.Popups.ThemeFontsEventArgs e)
    {
        ISlide? currentSlide = ProjectProvider.CurrentSlide;
        if (currentSlide is null)
        {
            return;
        }

        // Pending slide-view edits are committed before the undo group starts, so they are not
        // grouped with the font change.
        SlideView.Commit(false, true);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.ModifyThemeFonts, new Action(delegate
        {
            ISlide? currentSlide = ProjectProvider.CurrentSlide;
            if (currentSlide is not null)
            {
                // update the slide, so whether we modify the layout or the content slide we
                // still update the visual output.
                if (currentSlide is ILayout layout)
                {
                    currentSlide.MasterSlide.PerformThemeColorsChanged();
                }
                else
                {
                    currentSlide.PerformThemeColorsChanged();
                }
                Project.MakeDirty(false);
                Stage.Invalidate();
                Update();
            }
        })))
        {
            // Selected changes no fonts; it only reaches the dirty, redraw and update steps below.
            switch (e.ApplyTo)
            {
                case ThemeApplyTo.Selected:
                    break;

                case ThemeApplyTo.Matching:
                    // If the current slide is itself a master it is used directly; otherwise its
                    // own master is used.
                    IMasterSlide masterSlide = (currentSlide as IMasterSlide ?? currentSlide.MasterSlide);

                    masterSlide.Fonts = e.Fonts;
                    masterSlide.PerformThemeFontsChanged();
                    break;

                // Every default-theme master sharing the current master's role gets the new fonts.
                // When several masters share the role, each one is updated.
                default:
                    string roleName = currentSlide.MasterSlide.Role;
                    foreach (IMasterSlide masterSlide1 in Project.DefaultTheme.MasterSlides)
                    {
                        if (roleName == masterSlide1.Role)
                        {
                            masterSlide1.Fonts = e.Fonts;
                            masterSlide1.PerformThemeFontsChanged();
                        }
                    }
                    break;
            } 
            Project.MakeDirty(false);
            Stage.Invalidate();
            SlideView.NotesTextBox.NotifyThemeChanged();
            Update();
            // The font-name command is updated after the theme fonts change; the null-forgiving
            // operator assumes it is registered.
            Command.GetCommand("RibbonFontName")!.Update();
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // Same enabling rule as the colors command: a slide, no shape editing, and not the
        // timeline-only view.
        Enabled = (ProjectProvider.CurrentSlide != null) && !EditingShapeState && (View != Zaldaren.Design.UI.ViewType.TimelineOnly);

        if (EditingSlideDraw)
        {
            Enabled = false;
            return;
        }

        if (ProjectProvider.CurrentSlide != null && !Thread.CurrentThread.IsQuarantined()) 
        {
            IThemeFonts themeFonts = ProjectProvider.CurrentSlide.MasterSlide.TopLevel.Fonts;

            Refresh();

            // The icon is redrawn only when the theme's major font name differs from the cached
            // one.
            if (themeFonts.MajorFontName != majorfontname)
            {
                majorfontname = themeFonts.MajorFontName;

                using (Graphics graphics = Graphics.FromImage(Image!))
                {
                    // The buffered context draws off-screen and Render copies the result to the
                    // image's HDC. ReleaseHdc sits in finally because the Graphics object cannot
                    // be used again while its HDC is held.
                    using (Zaldaren.Drawing.BufferedGraphicsContext bufferedGraphicsContext = new Zaldaren.Drawing.BufferedGraphicsContext())
                    {
                        nint hdc = graphics.GetHdc();
                        try
                        {
                            Rectangle rectangle = new Rectangle(1, 1, 14, 14);
                            // The buffer covers (1,1)-(15,15) of the image; coordinates inside it
                            // restart at 0, hence the rectangle reset below.
                            using (Zaldaren.Drawing.BufferedGraphics bufferedGraphics = bufferedGraphicsContext.Allocate(hdc, rectangle))
                            {
                                rectangle = new Rectangle(0, 0, 14, 14);

                                // Fills the background with a diagonal gradient from near white to
                                // a pale blue.
                                using (LinearBrush brush = new LinearBrush(rectangle, Color.FromArgb(252, 253, 254), Color.FromArgb(212, 222, 238), LinearGradientMode.ForwardDiagonal))
                                {
                                    bufferedGraphics.Graphics.FillRectangle(brush.Brush, rectangle);
                                    // Fallback chain: the theme font, then the application default
                                    // font, then the generic sans-serif family, each used only if
                                    // the previous one is not installed.
                                    if (Zaldaren.Drawing.Text.Fonts.IsInstalled(majorfontname) == false)
                                    {
                                        majorfontname = Zaldaren.Drawing.Text.Fonts.DefaultFont;
                                    }
                                    if (Zaldaren.Drawing.Text.Fonts.IsInstalled(majorfontname) == false)
                                    {
                                        majorfontname = FontFamily.GenericSansSerif.Name;
                                    }
                                    // Creates the font at 10.5 with regular style from the name
                                    // chosen above.
                                    using (GdiFont? font = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(majorfontname, 10.5F, FontStyle.Regular, 1))
                                    {
                                        string? name = majorfontname;
                                        bool flag = Zaldaren.Drawing.Text.Fonts.IsInstalled(Zaldaren.Drawing.Text.Fonts.DefaultFont);
                                        if (font is not null)
                                        {
                                            _ = font.Name;
                                        }
                                        bufferedGraphics.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                                        // Draws a single black "A" centered horizontally and
                                        // vertically on one line within the 14x14 area.
                                        font.DrawString(bufferedGraphics.Graphics, "A", Color.Black, rectangle, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_CENTER | Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_VCENTER | Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_SINGLELINE);
                                    }
                                }
                                bufferedGraphics.Render();
                            }
                        }
                        finally
                        {
                            graphics.ReleaseHdc(hdc);
                        }
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Created on first access with the font-selection handler attached once.
    /// </summary>
    public IRibbonPopup Popup
    {
        get
        {
            if (popup is null) 
            {
                popup = new ThemeFontsRibbonPopup();
                popup.ThemeFontsSelected += popup_ThemeFontsSelected;
            }
            return popup;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The popup is disposed only on an explicit Dispose.
        if (disposing && popup is not null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
