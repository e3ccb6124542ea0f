using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Controls;

/// <summary>
/// One page of a <see cref="TabControl"/>: a child panel of the control whose tab the control
/// draws in its strip. Only the selected page is visible; the others keep the picture they showed
/// when they were last left, for the quick tab view.
/// </summary>
[ToolboxItem(false)]
public class TabPage : Panel
{
    private bool isPinned;
    private Bitmap thumbnail;

    public TabPage()
    {
        Visible = false;
    }

    public TabPage(string text)
        : this()
    {
        Text = text;
    }

    /// <summary>
    /// The tab control holding the page, null while the page is in none.
    /// </summary>
    [Browsable(false)]
    public TabControl TabControl => Parent as TabControl;

    /// <summary>
    /// The tab in the control's coordinates, set by the control's tab layout.
    /// </summary>
    [Browsable(false)]
    public Rectangle TabBounds { get; internal set; }

    /// <summary>
    /// A page that can close shows a close glyph on its tab and in the quick tab view.
    /// </summary>
    public virtual bool CanClose { get; set; } = true;

    public bool CanPin { get; set; }

    /// <summary>
    /// The page's own tab image, drawn before its title; null draws the control's tab image.
    /// </summary>
    public Image TabImage { get; set; }

    /// <summary>
    /// A fixed tab width; 0 sizes the tab to its title.
    /// </summary>
    public int TabWidth { get; set; }

    /// <summary>
    /// The font of the page's tab title; null uses the control's font.
    /// </summary>
    public Font TabFont { get; set; }

    public virtual bool IsPinned
    {
        get => this.isPinned;
        set
        {
            this.isPinned = value;
            TabControl?.Invalidate(TabBounds);
        }
    }

    /// <summary>
    /// Whether the tab's title can be edited in place.
    /// </summary>
    public virtual bool CanEditName { get; set; } = true;

    /// <summary>
    /// The text the title editor starts with and writes back.
    /// </summary>
    public virtual string EditText
    {
        get => Text;
        set => Text = value;
    }

    public virtual int EditFieldLeftMargin => 4;

    public virtual int EditFieldTopMargin => 3;

    public virtual int EditFieldRightMargin => 4;

    public virtual int EditFieldBottomMargin => 3;

    public override string Text
    {
        get => base.Text;
        set
        {
            base.Text = value;
            // The tab's width follows its title.
            TabControl?.AdjustTabs();
        }
    }

    /// <summary>
    /// The picture of the page taken when it was last left, or a fresh one while it shows; null
    /// for a page never laid out.
    /// </summary>
    [Browsable(false)]
    public virtual Image Thumbnail
    {
        get
        {
            if (Visible || this.thumbnail == null)
            {
                TakeThumbnail();
            }

            return this.thumbnail;
        }
    }

    internal void TakeThumbnail()
    {
        if (Width <= 0 || Height <= 0)
        {
            return;
        }

        var bitmap = new Bitmap(Width, Height);
        DrawToBitmap(bitmap, new Rectangle(Point.Empty, Size));
        this.thumbnail?.Dispose();
        this.thumbnail = bitmap;
    }

    /// <summary>
    /// Fits the quick tab picture's rectangle to the image's proportions, centred in the given
    /// rectangle.
    /// </summary>
    public virtual void DrawQuickTab(Graphics graphics, Image image, ref Rectangle bounds)
    {
        float ratio = Math.Min(bounds.Width / (float)image.Width, bounds.Height / (float)image.Height);
        var width = (int)(image.Width * ratio);
        var height = (int)(image.Height * ratio);
        bounds = new Rectangle(bounds.Left + (bounds.Width - width) / 2, bounds.Top + (bounds.Height - height) / 2, width, height);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.thumbnail?.Dispose();
            this.thumbnail = null;
        }

        base.Dispose(disposing);
    }
}
