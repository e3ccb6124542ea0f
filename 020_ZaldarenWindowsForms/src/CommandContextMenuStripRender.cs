/*
 * Draws command context menus in theme colours taken from MetroTheme, changing them by the item's
 * enabled state. Disabled images are drawn through a grey, partly transparent colour matrix. The
 * image margin is left unpainted, and disabled items get no background highlight. Images and text
 * are placed by two helpers that centre them in the rectangles the event args supply. Border,
 * selection and separator colours come from a nested ProfessionalColorTable that is handed to the
 * base constructor.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

// ReSharper disable PossibleNullReferenceException

public sealed class CommandContextMenuStripRender : ToolStripProfessionalRenderer
{
    private const int ImageMarginWidth = 25;
    /// <summary>
    /// Added to X after the image is centred in its rectangle, so every image sits 3 pixels right
    /// of centre.
    /// </summary>
    private const int ImageOffsetX = 3;
    /// <summary>
    /// Added to the centred text Y in CalculateTextRectangle, which moves the text 2 pixels down.
    /// </summary>
    private const int TextOffsetY = 2;

    public CommandContextMenuStripRender() : base(new CommandContextMenuStripRenderColorTable())
    {
    }

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
    {
        e.ArrowColor = e.Item.Enabled
            ? MetroTheme.ColorTable.RibbonArrow
            : MetroTheme.ColorTable.RibbonArrowDisabled;

        base.OnRenderArrow(e);
    }

    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
    {
        Rectangle imageRect = CalculateImageRectangle(e);

        if (e.Item.Enabled)
        {
            e.Graphics.DrawImage(
                e.Image,
                imageRect,
                0,
                0,
                e.Image.Width,
                e.Image.Height,
                GraphicsUnit.Pixel);
        }
        else
        {
            // Row i holds the weights of input channel i, so each output colour channel becomes
            // 0.3R + 0.59G + 0.11B and alpha is scaled to 0.6. For example, an opaque pure red
            // pixel (255,0,0) comes out as grey (about 77,77,77) at 60% of its alpha.
            var grayscaleMatrix = new ColorMatrix(new[]
            {
                new[] { 0.300f, 0.300f, 0.300f, 0, 0 },
                new[] { 0.590f, 0.590f, 0.590f, 0, 0 },
                new[] { 0.110f, 0.110f, 0.110f, 0, 0 },
                new float[] { 0, 0, 0, 0.6f, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });

            // The attributes exist only for this one draw call and are disposed right after it.
            using (var imageAttributes = new ImageAttributes())
            {
                imageAttributes.SetColorMatrix(grayscaleMatrix);

                e.Graphics.DrawImage(
                    e.Image,
                    imageRect,
                    0,
                    0,
                    e.Image.Width,
                    e.Image.Height,
                    GraphicsUnit.Pixel,
                    imageAttributes);
            }
        }
    }

    /// <summary>
    /// Left empty so that no image margin band is painted behind the images.
    /// </summary>
    protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
    {
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        // A plain "-" text is rejected instead of being drawn as a line; separators must be
        // ToolStripSeparator items.
        if (e.Text.Equals("-", System.StringComparison.OrdinalIgnoreCase))
        {
            throw new System.NotSupportedException("Use ToolStripSeparator to draw a separator");
        }

        using (var format = new StringFormat(StringFormatFlags.NoWrap))
        {
            format.Alignment = StringAlignment.Near;
            // With Show, an ampersand in the text is not drawn and underlines the next character
            // as the mnemonic.
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            // Disabled text uses the same colour as disabled arrows, which keeps a disabled item
            // in one tone.
            SolidBrush brush = e.Item.Enabled
                ? GDICache.GetSolidBrush(MetroTheme.ColorTable.ToolButtonTextColor)
                : GDICache.GetSolidBrush(MetroTheme.ColorTable.RibbonArrowDisabled);

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            Rectangle textRectangle = CalculateTextRectangle(e);

            e.Graphics.DrawString(e.Text, e.TextFont, brush, textRectangle, format);
        }
    }

    /// <summary>
    /// Skipping the base for disabled items means hovering over them shows no selection background
    /// or border.
    /// </summary>
    protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
    {
        if (!e.Item.Enabled)
        {
            return;
        }

        base.OnRenderMenuItemBackground(e);
    }

    /// <summary>
    /// Example for the first branch: with an ImageRectangle of (2,0,20,22) and a 16x16 image, X =
    /// 2+3+(20-16)/2 = 7 and Y = (22-16)/2 = 3. Taller or wider images go to the scaling branch.
    /// </summary>
    private static Rectangle CalculateImageRectangle(ToolStripItemImageRenderEventArgs e)
    {
        int imageHeight = e.Image.Height;

        // Images that fit the row height and are at most 22 pixels wide are centred at their own
        // size.
        if (imageHeight <= e.ImageRectangle.Height && e.Image.Width <= 22)
        {
            return new Rectangle
            {
                X = e.ImageRectangle.X + ImageOffsetX +
                    ((e.ImageRectangle.Width - e.Image.Width) / 2),
                Y = e.ImageRectangle.Y + ((e.ImageRectangle.Height - e.Image.Height) / 2),
                Width = e.Image.Width,
                Height = e.Image.Height
            };
        }

        // The size is in inches (pixels divided by dpi), so scale is a pixels-per-inch factor. For
        // a 32x32 image at 96 dpi: 0.333 in, ratio = 66, and with a 22-pixel row the height factor
        // is also 66, giving 22x22. Truncating to int can lose up to a pixel.
        var size = new SizeF(e.Image.Width / e.Image.HorizontalResolution,
            e.Image.Height / e.Image.VerticalResolution);
        float ratio = 22 / size.Width;
        float scale = System.Math.Min(ratio, e.ImageRectangle.Height / size.Height);

        size.Height *= scale;
        size.Width *= scale;

        int width = (int)size.Width;
        int height = (int)size.Height;

        return new Rectangle
        {
            X = e.ImageRectangle.X + ImageOffsetX + ((e.ImageRectangle.Width - width) / 2),
            Y = e.ImageRectangle.Y + ((e.ImageRectangle.Height - height) / 2),
            Width = width,
            Height = height
        };
    }

    /// <summary>
    /// X is kept from e.TextRectangle, while Y comes only from the height difference plus
    /// TextOffsetY. For example, a 22-pixel rectangle with 15-pixel text gives Y = 7/2 + 2 = 5. The
    /// width and height shrink to the measured text.
    /// </summary>
    private static Rectangle CalculateTextRectangle(ToolStripItemTextRenderEventArgs e)
    {
        SizeF textSize = e.Graphics.MeasureString(e.Text, e.TextFont);
        // Ceiling comes first, so a measured width of 41.2 becomes 42 and text is never cut by
        // rounding down.
        int textWidth = System.Math.Ceiling(textSize.Width).RoundToInt(System.MidpointRounding.AwayFromZero);
        int textHeight = System.Math.Ceiling(textSize.Height).RoundToInt(System.MidpointRounding.AwayFromZero);

        var textRectangle = e.TextRectangle;

        textRectangle.Y = ((e.TextRectangle.Height - textHeight) / 2) + TextOffsetY;
        textRectangle.Width = textWidth;
        textRectangle.Height = textHeight;

        return textRectangle;
    }

    /// <summary>
    /// Only these three colours are themed; all other menu colours keep the ProfessionalColorTable
    /// defaults.
    /// </summary>
    private sealed class CommandContextMenuStripRenderColorTable : ProfessionalColorTable
    {
        public override Color MenuItemBorder => MetroTheme.ColorTable.ControlHoverColor;

        public override Color MenuItemSelected => MetroTheme.ColorTable.ControlHoverColor;

        public override Color SeparatorDark => MetroTheme.ColorTable.RibbonArrow;
    }
}
