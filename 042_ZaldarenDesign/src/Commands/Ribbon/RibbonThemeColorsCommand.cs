/*
 * Shows the current slide's theme colors as a four-swatch ribbon icon and applies the colors
 * picked in its popup. The constructor subscribes to theme-color-changed messages and throttles
 * them so that a burst of messages leads to one Update. OnUpdate enables the button from the slide
 * and view state and repaints the icon only when one of the four sampled colors changes. After a
 * repaint it also updates the effects command, whose icon uses Accent1. SelectThemeColors commits
 * pending slide-view edits, opens an undo group and writes the colors to the slide, its master or
 * every default-theme master with the same role, depending on the apply-to scope.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.ThreeSixty;
using Zaldaren.Windows.Forms.Commands;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Drawing;
using System.Reactive.Disposables;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Drawing.Theme;
using WinFormsCommand = Zaldaren.Windows.Forms.CommandAttribute;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonThemeColorsCommand : BaseCommand, IRibbonPopupCommand, IThemeColorsSelector
{
    /// <summary>
    /// Created in the constructor and kept so that Dispose can end the subscription.
    /// </summary>
    private IDisposable? themeColorsChangedSubscription;
    /// <summary>
    /// Holds the Dark2, Light2, Accent1 and Accent2 values last painted into the icon, in that
    /// order. Starting at Color.Empty means the first update with a slide paints the icon unless
    /// all four slide colors are also Empty.
    /// </summary>
    private readonly Color[] colors = [Color.Empty, Color.Empty, Color.Empty, Color.Empty];
    private ThemeColorsRibbonPopup? popup;

    #region Constructors

    private RibbonThemeColorsCommand() 
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.FillColor);
        Visible = true;
        Enabled = false;

        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "TC";
        // Throttle forwards a message only after 100 ms pass with no newer one, so ten changes in
        // quick succession cause one Update. That Update runs on the throttle's scheduler, not on
        // the thread that posted the message.
        themeColorsChangedSubscription = ApplicationDispatcher.Messages.Observe<ThemesMessages.ThemeColorsChanged>()
            .Throttle(TimeSpan.FromMilliseconds(100))
            .Subscribe(_ => Update());
    }

    #endregion

    #region Methods

    public override string Text => Properties.Resources.Colors;

    public override string ToolTipTitle
    {
        get
        {
            // The tooltip names the colors of the top-level master of the current slide, not any
            // per-slide override.
            if (ProjectProvider.CurrentSlide != null)
            {
                IThemeColors themeColors = ProjectProvider.CurrentSlide!.MasterSlide.TopLevel.Colors;
                return string.Format(Properties.Resources.ThemeColorsCurrentToolTip, themeColors.LocalizedDescription);
            }
            else
            {
                return Properties.Resources.ThemeColorsToolTip;
            }
        }
    }

    /// <summary>
    /// Does nothing; the colors are applied through the popup's selection event.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    private void popup_ThemeColorsSelected(object? sender, ThemeColorsSelectedEventArgs e)
    {
        SelectThemeColors(e.Colors, e.ApplyTo);
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // Needs a current slide, no shape being edited, and a view other than timeline-only;
        // slide-draw editing then overrides this below.
        Enabled = (ProjectProvider.CurrentSlide != null) && !EditingShapeState && (View != Zaldaren.Design.UI.ViewType.TimelineOnly);

        // While drawing is being edited, the button is disabled and the icon is not refreshed.
        if (EditingSlideDraw)
        {
            Enabled = false;
            return;
        }

        if (ProjectProvider.CurrentSlide != null && !Thread.CurrentThread.IsQuarantined())
        {
            Refresh();

            IThemeColors slideThemeColors = ProjectProvider.CurrentSlide!.MasterSlide.TopLevel.Colors;

            // The icon is redrawn only when one of the four sampled colors differs from the cache,
            // which avoids repainting on every update.
            if (slideThemeColors.Dark2 != colors[0]
                || slideThemeColors.Light2 != colors[1]
                || slideThemeColors.Accent1 != colors[2]
                || slideThemeColors.Accent2 != colors[3])
            {
                colors[0] = slideThemeColors.Dark2;
                colors[1] = slideThemeColors.Light2;
                colors[2] = slideThemeColors.Accent1;
                colors[3] = slideThemeColors.Accent2;

                // Drawing goes straight into the command's Image, so the icon changes in place.
                using (Graphics graphics = Graphics.FromImage(Image!))
                {
                    using (SolidBrush brush = new SolidBrush(colors[0]!))
                    {
                        // Four 7x7 squares form a 2x2 grid starting at (1,1): Dark2 top-left,
                        // Light2 top-right (x 8), Accent1 bottom-left (y 8), Accent2 bottom-right.
                        graphics.FillRectangle(brush, 1, 1, 7, 7);

                        brush.Color = colors[1];
                        graphics.FillRectangle(brush, 8, 1, 7, 7);

                        brush.Color = colors[2];
                        graphics.FillRectangle(brush, 1, 8, 7, 7);

                        brush.Color = colors[3];
                        graphics.FillRectangle(brush, 8, 8, 7, 7);
                    }
                }

                // The effects icon is tinted with Accent1, so it is refreshed whenever these
                // colors change.
                Command.GetCommand<RibbonThemeEffectsCommand>().Update();
            }
        }
    }

    /// <summary>
    /// Creates the popup on first access and attaches the selection handler once; later calls
    /// return the same instance.
    /// </summary>
    public IRibbonPopup? Popup
    {
        get
        {
            if (popup is null)
            {
                popup = new ThemeColorsRibbonPopup();
                popup.ThemeColorsSelected += popup_ThemeColorsSelected;
            }
            return popup;
        }
    }

    /// <summary>
    /// Managed resources are released only when disposing is true; a finalizer call returns after
    /// the base class runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing)
        {
            return; 
        }
        if (popup != null)
        {
            popup.Dispose();
            popup = null;
        }
        themeColorsChangedSubscription?.Dispose();
        themeColorsChangedSubscription = null;

    }

    /// <summary>
    /// Called from the popup handler with the picked colors and scope. Returns without changes when
    /// there is no current slide.
    /// </summary>
    public void SelectThemeColors(IThemeColors themeColors, ThemeApplyTo applyTo) 
    {
        ISlide currentSlide = ProjectProvider.CurrentSlide!;

        if (currentSlide is null)
        {
            return;
        }

        // Pending edits in the slide view are committed first, so they are not mixed into the
        // theme-color undo group.
        SlideView.Commit(false, true);

        // The action given to the undo group raises the color change on the master (for a layout)
        // or on the slide, marks the project dirty and redraws.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.ModifyThemeColors, new Action(delegate
        {
            ISlide? currentSlide = ProjectProvider.CurrentSlide;

            if (currentSlide is not null)
            {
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
            bool dirty = false;
            // Layouts and masters (IBaseLayout) are treated as drawing targets: they never get a
            // per-slide color override.
            bool isDraw = currentSlide is IBaseLayout;

            switch (applyTo)
            {
                // Selected sets an override on the current slide only. For a layout or master this
                // scope changes nothing.
                case ThemeApplyTo.Selected:
                    if (!isDraw)
                    {
                        dirty = dirty || currentSlide.Colors != themeColors;
                        currentSlide.Colors = themeColors;
                    }
                    break;

                // Matching on a layout or master sets the colors on that master, or on the master
                // it belongs to. On a content slide it sets the root slide's master and clears the
                // override of every slide using that master, so those slides inherit the new
                // colors.
                case ThemeApplyTo.Matching:
                    if (isDraw)
                    {
                        (currentSlide as IMasterSlide ?? currentSlide.MasterSlide).Colors = themeColors;
                    }
                    else
                    {
                        IMasterSlide masterSlide = currentSlide.RootSlide.MasterSlide;
                        masterSlide.Colors = themeColors;
                        foreach (IScene scene in Project.GetAllScenes())
                        {
                            foreach (ISlide slide in scene.Slides)
                            {
                                if (slide.MasterSlide == masterSlide)
                                {
                                    dirty = dirty || slide.Colors != themeColors;
                                    slide.Colors = null;
                                    slide.PerformThemeColorsChanged();
                                }
                            }
                        }
                    }
                    break;

                // Any other scope sets the colors on every default-theme master whose role equals
                // the current master's role. For content slides it clears every slide's override
                // across all scenes, and that pass repeats once for each matching master.
                default:
                    string roleName = currentSlide.MasterSlide.Role;
                    foreach (IMasterSlide masterSlide in Project.DefaultTheme.MasterSlides)
                    {
                        if (roleName == masterSlide.Role)
                        {
                            masterSlide.Colors = themeColors;

                            if (!isDraw)
                            {
                                foreach (IScene scene in Project.GetAllScenes())
                                {
                                    foreach (ISlide slide in scene.Slides)
                                    {
                                        dirty = dirty || slide.Colors != themeColors;
                                        slide.Colors = null;
                                        slide.PerformThemeColorsChanged();
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // dirty stays false when no slide override was recorded as different, for example when
            // only master colors changed. The change is then raised here on the master (for a
            // layout) or on the slide, so the view still reflects it.
            if (!dirty)
            {
                if (currentSlide is ILayout layout)
                {
                    currentSlide.MasterSlide.PerformThemeColorsChanged();
                }
                else
                {
                    currentSlide.PerformThemeColorsChanged();
                }
            }
            Project.MakeDirty(false);
            Stage.Invalidate();
            // The notes text box is told about the theme change, and Update repaints this
            // command's icon from the new colors.
            SlideView.NotesTextBox.NotifyThemeChanged();
            Update();
        }
    }

    #endregion

}
