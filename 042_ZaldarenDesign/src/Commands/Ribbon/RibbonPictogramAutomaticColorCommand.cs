/*
 * Adds a menu entry that resets the pictogram color to automatic. Its icon is a 16×16 swatch of
 * the current automatic color. OnUpdate rebuilds the swatch only when the automatic color changes,
 * and it disposes the replaced bitmap.
 */
using System.Drawing;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictogramAutomaticColorCommand : BaseCommand
{
    /// <summary>
    /// Holds the color of the last drawn swatch. It starts empty so the first update always builds
    /// an image.
    /// </summary>
    private Color autocolor = Color.Empty;

    internal RibbonPictogramAutomaticColorCommand()
    {
        Image = null;
    }

    public override string Text => Properties.Resources.AutomaticText;

    public override string ToolTipTitle => Properties.Resources.Automatic;

    protected override void OnExecute(params object[] values)
    {
        // Automatic is stored as an empty theme color, not as a concrete color.
        FormatterContext.PictogramColor = ThemeColor.Empty;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
        
        Color c = FormatterContext.PictogramAutomaticColor;
        
        // The bitmap is rebuilt only when there is no image yet or the color has moved. For
        // example, if blue stays blue between updates, nothing is redrawn.
        if (Image == null || c != autocolor) 
        {
            autocolor = c;

            // The old bitmap is kept here so it can be disposed after the new one replaces it.
            Image image = Image;

            try
            {
                Bitmap b = new(16, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                using (Graphics g = Graphics.FromImage(b))
                {
                    using (SolidBrush cb = new(autocolor))
                    {
                        g.FillRectangle(cb, new Rectangle(0, 0, 16, 16));
                    }

                    using (Pen p = new(Color.FromArgb(226, 228, 231)))
                    {
                        // A GDI+ outline of width 15 and height 15 covers pixels 0 through 15,
                        // which puts the light border exactly on the edge of the 16-pixel swatch.
                        g.DrawRectangle(p, 0, 0, 15, 15);
                    }
                }

                Image = b;
            }
            finally
            {
                // On the first build the old image is null, and the null-conditional call skips
                // it.
                image?.Dispose();
            }
        }
    }
}
