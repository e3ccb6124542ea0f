/*
 * A toolbar button that opens a fill popup on mouse down and paints a swatch of the current fill
 * under its image. The popup is built on first use and wired to three handlers. These push a
 * picked solid colour, picture or gradient into FormatterContext and then raise FillChanged. The
 * swatch colour is read from FormatterContext.LastFillColor and resolved through the theme colours
 * and scheme unless themes are off. The indeterminate and disabled states override that colour.
 * Changing SupportThemes or SupportAutomatic discards the popup, so the next open builds one with
 * the new flags.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

public sealed class ShapeFillToolButton : MetroToolButton
{
    private ShapeFillRibbonPopup? popup;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private ShapeFillRibbonPopup Popup => popup ??= CreatePopup();

    public event EventHandler? FillChanged;

    private void OnFillChanged()
        => FillChanged?.Invoke(this, EventArgs.Empty);

    private void popup_ColorPicked(object? sender, ThemeColorContextEventArgs e)
    {
        // Colours picked in any other context are ignored, so only fill colours reach the button.
        if (e.ColorContext == FormatterContext.ColorContextFillColor)
        {
            // Assigning Color also clears indeterminate and repaints, before FormatterContext
            // receives the same colour.
            Color = e.Color;
            FormatterContext.FillColor = e.Color;
            OnFillChanged();
        }
    }

    private void popup_TextureSelected(object? sender, TextureEventArgs e)
    {
        FormatterContext.SetPictureFill(e.Filename, true);
        OnFillChanged();
    }

    private void popup_GradientSelected(object? sender, GradientEventArgs e)
    {
        // The default gradient type becomes a plain solid fill using only the first colour.
        if (e.Type == GradientType.Default)
        {
            FormatterContext.FillColor = e.Color1;
        }
        else
        {
            FormatterContext.SetGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
        }

        OnFillChanged();
    }

    [DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AllowDown
    {
        // Always reports true, and the setter discards any assignment.
        get => true;
        set { }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (!IDE.DesignMode)
        {
            // The popup's height is needed before showing it, to decide whether it fits below the
            // button.
            int height = Popup.Bounds.Height;

            Point p = new Point(0, Height);
            Point sp = PointToScreen(p);

            // For example, with the button bottom at screen y 900, popup height 300 and work area
            // bottom 1080, 1200 exceeds 1080. The point moves from (0, Height) to (0, -300), so
            // the popup ends at the button's top.
            if (sp.Y + height > Screen.GetWorkingArea(this).Bottom)
            {
                p.Offset(0, -(height + Height));
            }

            OnBeforePopup(EventArgs.Empty);
            Popup.ShowStandalone(this, p, false, null);
            OnAfterPopup(EventArgs.Empty);
        }
    }

    public event EventHandler? BeforePopup;

    private void OnBeforePopup(EventArgs e)
        => BeforePopup?.Invoke(this, e);

    public event EventHandler? AfterPopup;

    private void OnAfterPopup(EventArgs e)
        => AfterPopup?.Invoke(this, e);

    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Indeterminate
    {
        get => indeterminate;
        set
        {
            if (indeterminate != value)
            {
                indeterminate = value;
                Invalidate();
            }
        }
    }

    protected override Size DefaultSize => new Size(41, 24);

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeColorScheme ColorScheme
    {
        // In design mode the stored scheme is returned unchanged. At runtime, Default falls back
        // to the project's current scheme.
        get => IDE.DesignMode ? colorscheme :
            (colorscheme == ThemeColorScheme.Default ? ProjectProvider.CurrentThemeColorScheme : colorscheme);
        set => colorscheme = value;
    }

    [DefaultValue(false)]
    public bool SupportAutomatic
    {
        get => supportAutomatic;
        set
        {
            if (popup is not null)
            {
                popup.Dispose();
                popup = null;
            }
            supportAutomatic = value;
        }
    }

    [DefaultValue(true)]
    public bool SupportThemes
    {
        get => supportthemes;
        set
        {
            if (popup is not null)
            {
                popup.Dispose();
                popup = null;
            }
            supportthemes = value;
        }
    }

    protected override void PaintImage(Graphics graphics, Rectangle bounds)
    {
        base.PaintImage(graphics, bounds);

        if (IDE.DesignMode)
        {
            return;
        }

        // With no image this is a 16 by 16 rectangle. With an image it becomes a 4-pixel strip
        // offset 12 pixels down from the image rectangle.
        Rectangle rectangle = GetImageRectangle(graphics, bounds, 16, 16);

        if (Image is not null)
        {
            rectangle = GetImageRectangle(graphics, bounds, Image.Width, Image.Height);
            rectangle.Offset(0, 12);
            rectangle.Height = 4;
        }

        // Light grey is kept only while indeterminate.
        Color color = System.Drawing.Color.FromArgb(232, 232, 232);

        if (!indeterminate)
        {
            color = System.Drawing.Color.Empty;

            // If themes are on but no theme colours are available, the colour stays Empty and
            // nothing is drawn.
            if (ThemeColors is not null && supportthemes)
            {
                color = Color.ToColor(ThemeColors, ColorScheme);
            }
            else if (!supportthemes)
            {
                color = Color.Color;
            }

            // With automatic support, a fully transparent result is shown as black.
            if (supportAutomatic && color.A == 0)
            {
                color = System.Drawing.Color.Black;
            }
        }

        if (!Enabled)
        {
            // Disabled buttons get a grey swatch without an image and no swatch with one.
            color = Image is null ? System.Drawing.Color.FromArgb(232, 232, 232) : System.Drawing.Color.Empty;
        }

        if (!color.IsEmpty)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, rectangle);
            }

            // Near-white colours get a grey outline so the swatch stays visible. Subtracting 1
            // keeps the outline inside the filled area.
            if (color.R > 245 && color.G > 245 && color.B > 245)
            {
                using (Pen pen = new Pen(System.Drawing.Color.FromArgb(232, 232, 232)))
                {
                    graphics.DrawRectangle(pen, rectangle.Left, rectangle.Top, rectangle.Width - 1, rectangle.Height - 1);
                }
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeColor Color
    {
        get => FormatterContext.LastFillColor;
        set
        {
            // Assigning an equal colour still repaints while indeterminate, so that state is
            // cleared.
            if (FormatterContext.LastFillColor != value || indeterminate)
            {
                FormatterContext.LastFillColor = value;
                indeterminate = false;
                Invalidate();
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IThemeColors? ThemeColors
    {
        // A null field falls back to the project's current theme colours.
        get => themecolors ?? ProjectProvider.CurrentThemeColors;
        set => themecolors = value;
    }

    private Zaldaren.Enums.ThemeColorScheme colorscheme;
    private bool supportthemes = true;
    private bool supportAutomatic;
    private bool indeterminate;
    private IThemeColors? themecolors;

    public ShapeFillToolButton()
    {
        ShowDropArrow = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && popup is not null)
        {
            popup.Dispose();
            popup = null;
        }

        base.Dispose(disposing);
    }

    private ShapeFillRibbonPopup CreatePopup()
    {
        // The current supportthemes and supportAutomatic values are fixed into the popup here,
        // which is why their setters discard it.
        var p = new ShapeFillRibbonPopup(FormatterContext.ColorContextFillColor, false, false, supportthemes, supportAutomatic);
        p.ColorPicked += popup_ColorPicked;
        p.TextureSelected += popup_TextureSelected;
        p.GradientSelected += popup_GradientSelected;
        return p;
    }
}
