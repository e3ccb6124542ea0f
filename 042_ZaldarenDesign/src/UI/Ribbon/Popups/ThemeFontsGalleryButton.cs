using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Microsoft.Win32;

using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing.Theme;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Drawing2D;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Provides the <see cref="ThemeFontsGalleryButton"/> class.
/// </summary>
public sealed class ThemeFontsGalleryButton : RibbonGalleryButton
{
    private void InitializeComponent()
    {
        this.ShowText = true;
        this.TextContentRelation = TextContentRelation.Vertical;
    }

    /// <summary>
    /// Gets a value indicating whether this RibbonGalleryButton supports Live Preview.
    /// </summary>
    protected override bool SupportsLivePreview => true;

    public bool Custom => this.custom;

    /// <summary>
    /// Calculates client bounds size.
    /// </summary>
    /// <param name="context">
    /// A <see cref="RenderingContext"/> object that identifies the current
    /// context for rendering additional information.
    /// </param>
    /// <returns>
    /// A <see cref="Size"/> that identifies the client bounds size for this item.
    /// </returns>
    protected override Size MeasureCore(RenderingContext context)
    {
        // The total item size is a fixed 218 by 60 pixels including padding, so larger padding
        // shrinks the client area rather than growing the item.
        return new Size(218 - this.Padding.Horizontal,
                       60 - this.Padding.Vertical);
    }

    /// <summary>
    /// Calculates the size, in pixels, of the content.
    /// </summary>
    /// <returns>
    /// A <see cref="Size"/> that represents the content size, in pixels.
    /// </returns>
    protected override Size MeasureContent()
    {
        return new Size(43, 46);
    }

    /// <summary>
    /// Performs content rendering.
    /// </summary>
    /// <param name="context">
    /// The <see cref="RenderingContext"/> for a paint operation.
    /// </param>
    /// <param name="state">
    /// The <see cref="DrawState"/> for this item.
    /// </param>
    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // we could have done the content to say aaBbCc but the designers said no.
    }

    /// <summary>
    /// Renders the text.
    /// </summary>
    /// <param name="context">
    /// A <see cref="RenderingContext"/> object that identifies the current context for rendering
    /// additional information.
    /// </param>
    /// <param name="bounds">
    /// A <see cref="Rectangle"/> object that identifies the text bounds.
    /// </param>
    /// <param name="text">
    /// The item text.
    /// </param>
    /// <param name="font">
    /// A <see cref="Font"/> object that provides the font with which to
    /// render item text.
    /// </param>
    /// <param name="textFormat">
    /// A <see cref="TextFormattingInformation"/> object that identifies
    /// the text format information.
    /// </param>
    /// <param name="state">
    /// The <see cref="DrawState"/> for this item.
    /// </param>
    /// <param name="color">
    /// A <see cref="Color"/> that represents the default text color.
    /// </param>
    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
    }

    /// <summary>
    /// Performs foreground rendering.
    /// </summary>
    /// <param name="context">
    /// A <see cref="RenderingContext"/> object that identifies the current context for rendering
    /// additional information.
    /// </param>
    protected override void DrawForeground(RenderingContext context)
    {
        base.DrawForeground(context);

        // Left inset for the text column, which keeps the name and font samples clear of the
        // thumbnail drawn at the left.
        int m = 62;

        Graphics graphics = context.Graphics;
        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        Rectangle bounds = this.BoundsWithoutPadding;

        // The text area starts 2 pixels below the top and is 3 pixels shorter, so the first line
        // sits just inside the border.
        Rectangle r = new Rectangle(bounds.Left + m, bounds.Top + 2, bounds.Width - m, bounds.Height - 3);
        using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
        {
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags |= StringFormatFlags.NoClip;

            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Bold))
            using (Brush textBrush = new SolidBrush(context.DefaultTextColor))
            {
                // First line: the set's name in bold UI font; NoClip and ellipsis trimming keep
                // long names on one line.
                graphics.DrawString(fonts.Name, font, textBrush, r, sf);
            }

            using (var font2 = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fonts.MajorFontName, 11))
            {
                // Each line is moved down by hand: 16 pixels below the name for the heading font,
                // then 21 more for the body font, giving rows at +2, +18 and +39.
                r.Offset(0, 16);
                font2.DrawString(graphics, fonts.MajorFontName, Color.Black, r, sf);
            }

            using (var font2 = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fonts.MinorFontName, 8))
            {
                r.Offset(0, 21);
                font2.DrawString(graphics, fonts.MinorFontName, Color.Black, r, sf);
            }

            // render thumbnail
            r = new Rectangle(bounds.Left + 8, bounds.Top + (bounds.Height - 45) / 2, 42, 45);
            using (var br = new LinearBrush(r, Color.FromArgb(245, 245, 245), Color.FromArgb(231, 233, 238), LinearGradientMode.ForwardDiagonal))
            {
                graphics.FillRectangle(br.Brush, r);
            }
            using (Pen pen = new Pen(Color.FromArgb(97, 108, 129)))
            {
                graphics.DrawRectangle(pen, r);
            }

            // Three nested one-pixel frames (dark, white, light) are drawn by shrinking the same
            // rectangle each time.
            r.Inflate(-1, -1);
            graphics.DrawRectangle(Pens.White, r);

            r.Inflate(-1, -1);
            using (Pen thinpen = new Pen(Color.FromArgb(195, 200, 213)))
            {
                graphics.DrawRectangle(thinpen, r);
            }

            r.Inflate(-1, -1);
            // Far line alignment makes the sample letters sit on the bottom of the thumbnail.
            sf.LineAlignment = StringAlignment.Far;

            // text outer bounds
            r.Offset(2, 0);
            Size size = Size.Empty;

            // annoying to use Italic as Calibri comes out all wrong
            using (var font3 = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fonts.MajorFontName, 16))
            {
                // A
                font3.DrawString(graphics, "A", Color.Black, r, sf);
                // The width of the heading "A" is measured so the body "a" can be placed right
                // after it with a 2 pixel gap.
                size = font3.GetTextExtent(graphics, "A", 100);
            }

            using (var font3 = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(fonts.MinorFontName, 12))
            {
                r.Offset(size.Width + 2, 0);

                // a
                font3.DrawString(graphics, "a", Color.Black, r, sf);
            }
        }
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // Clicking a button applies its fonts to matching slides; the other scopes are reached
        // only through the context menu.
        this.popup.NotifyThemeFontsSelected(fonts, ThemeApplyTo.Matching);
        return base.OnSelected(e);
    }

    /// <summary>
    /// Gets the fonts.
    /// </summary>
    public IThemeFonts Fonts => this.fonts;

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of a <see cref="ThemeFontsGalleryButton"/>
    /// class.
    /// </summary>
    public ThemeFontsGalleryButton(ThemeFontsRibbonPopup popup, IThemeFonts fonts, bool custom)
    {
        this.InitializeComponent();

        this.popup = popup;
        this.fonts = fonts;
        this.custom = custom;

        // An empty or null set name falls back to the "Unnamed" resource so the button always has
        // text.
        this.Text = string.IsNullOrEmpty(this.Fonts.Name) ? Properties.Resources.Unnamed : this.Fonts.Name;
    }

    #endregion

    #region Private Fields

    private readonly bool custom;
    private readonly IThemeFonts fonts;
    private readonly ThemeFontsRibbonPopup popup;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the fonts popup.
    /// </summary>
    public ThemeFontsRibbonPopup Popup => this.popup;

    public override SuperToolTip ToolTip
    {
        get
        {
            var tt = base.ToolTip;
            if (tt == null)
            {
                // The tooltip is created lazily from the button text and cached, so later text
                // changes do not update an already created tooltip.
                tt = new SuperToolTip(this.Text);
                base.ToolTip = tt;
            }
            return tt;
        }
        set
        {
            base.ToolTip = value;
        }
    }

    #endregion
}
