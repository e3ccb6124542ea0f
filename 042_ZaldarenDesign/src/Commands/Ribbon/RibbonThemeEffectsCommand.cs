/*
 * Shows a small ball tinted with the current slide's Accent1 color as its ribbon icon and opens
 * the theme effects popup. OnUpdate enables the button when there is a slide and no shape being
 * edited. It redraws the icon only when Accent1 differs from the cached value. The colors command
 * calls Update on this command after it repaints its own icon.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using SmoothingMode = System.Drawing.Drawing2D.SmoothingMode;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonThemeEffectsCommand : BaseCommand, IRibbonPopupCommand
{
    private RibbonPopup? popup;
    /// <summary>
    /// The Accent1 color last drawn. Empty at the start, so the first update with a slide draws the
    /// icon.
    /// </summary>
    private Color accent1 = Color.Empty;

    internal RibbonThemeEffectsCommand()
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.AccentColor);
        Visible = true;
        Enabled = false;    
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "TE";
    }

    public override string Text => Properties.Resources.Effects;

    public override string ToolTipTitle
    {
        get
        {
            if(ProjectProvider.CurrentSlide is not null)
            {
                // Unlike the colors command, this reads the current slide's own Colors rather than
                // its top-level master's.
                IThemeColors themeColors = ProjectProvider.CurrentSlide.Colors;
                return string.Format(Properties.Resources.ThemeEffectsToolTipCurrent, themeColors.LocalizedDescription);
            }
            else
            {
                return Properties.Resources.ThemeEffectsToolTip;
            }
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;

        Enabled = ProjectProvider.CurrentSlide != null && !EditingShapeState;

        if (ProjectProvider.CurrentSlide != null && !Thread.CurrentThread.IsQuarantined())
        {
            IThemeColors themeColors = ProjectProvider.CurrentSlide.Colors;

            Refresh();

            if (themeColors.Accent1 != accent1)
            {
                accent1 = themeColors.Accent1;

                // The icon is built in layers: a white 14x14 background, then a translucent grey
                // 9x9 shadow ellipse at (3,3), then a 7x7 ball at (4,3).
                using (Graphics graphics = Graphics.FromImage(Image!))
                {
                    Rectangle r = new Rectangle(1, 1, 14, 14);

                    graphics.FillRectangle(Brushes.White, r);

                    graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    r = new Rectangle(3, 3, 9, 9);
                    // 128 alpha makes the shadow half transparent. The white outline drawn next is
                    // overlaid by a faint grey pen at alpha 30.
                    using (Brush brush = new SolidBrush(Color.FromArgb(128, 128, 128, 128)))
                    {
                        graphics.FillEllipse(brush, r);
                    }

                    using (Pen pen = new Pen(Color.FromArgb(30, 128, 128, 128)))
                    {
                        graphics.DrawEllipse(Pens.White, r);
                        graphics.DrawEllipse(pen, r);
                    }

                    r = new Rectangle(4, 3, 7, 7);
                    // ControlPaint.Light at 0.99 gives a tint near the lightest of Accent1. It is
                    // laid over an opaque white ellipse so the background does not show through.
                    using (Brush brush = new SolidBrush(ControlPaint.Light(accent1, 0.99f)))
                    {
                        graphics.FillEllipse(Brushes.White, r);
                        graphics.FillEllipse(brush, r);
                    }

                    // A slightly darker shade of Accent1 (factor 0.1) outlines the ball.
                    using (Pen pen = new Pen(ControlPaint.Dark(accent1, 0.1f)))
                    {
                        graphics.DrawEllipse(pen, r);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Created once on first access. No selection handler is attached here.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new ThemeEffectsRibbonPopup();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The popup is disposed only on an explicit Dispose, not from a finalizer.
        if (disposing && popup is not null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
